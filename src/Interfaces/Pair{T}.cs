/*
 * Holds a mutable X/Y pair of one convertible, equatable type and gives it component-wise
 * arithmetic and comparisons. Every operator casts to dynamic, so the matching operator for T's
 * runtime type is chosen at run time and the result is cast back to T. Equality compares both
 * components, and the hash combines both.
 */
using System;
using System.Runtime.Serialization;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// With IsReference set, the data-contract serializer keeps object identity, so a pair
    /// referenced twice in a graph is written once.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Pair<T> : IEquatable<Pair<T>> where T : IConvertible, IEquatable<T>
    {
        #region Properties
        [DataMember]
        public T X { get; set; }

        [DataMember]
        public T Y { get; set; }

        #endregion

        #region Constructors

        public Pair() { }

        public Pair(T x, T y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// Reads other.X and other.Y directly, so a null argument throws before any assignment.
        /// </summary>
        public Pair(Pair<T> other) : this(other.X, other.Y)
        {
        }

        #endregion

        public override string ToString()
        {
            return String.Format("X={0}, Y={1}", X, Y);
        }

        /// <summary>
        /// Overwrites this instance in place, keeping its identity, unlike Clone, which returns a
        /// new object.
        /// </summary>
        public void CopyValueFrom(Pair<T> second)
        {
            X = second.X;
            Y = second.Y;
        }

        public Pair<T> Clone()
        {
            return new Pair<T>(this);
        }

        #region Mathematical Functions

        /// <summary>
        /// Handles a null left side here, because calling Equals on it would throw; a null right
        /// side reaches Equals and yields false.
        /// </summary>
        public static bool operator ==(Pair<T> input1, Pair<T> input2)
        {
            if (ReferenceEquals(input1, null))
            {
                return ReferenceEquals(input2, null);
            }
            return input1.Equals(input2);
        }

        public static bool operator !=(Pair<T> input1, Pair<T> input2)
        {
            if (ReferenceEquals(input1, null))
            {
                return !ReferenceEquals(input2, null);
            }
            return !input1.Equals(input2);
        }

        public static bool operator ==(Pair<T> input1, T c)
        {
            return (dynamic)input1.X == c && (dynamic)input1.Y == c;
        }

        public static bool operator !=(Pair<T> input1, T c)
        {
            // True if either component differs from c, so it is exactly the negation of the scalar
            // ==.
            return (dynamic)input1.X != c || (dynamic)input1.Y != c;
        }

        /// <summary>
        /// Both components must pass, so these are not complements: for (1,5) and 3, both &gt; and
        /// &lt;= are false.
        /// </summary>
        public static bool operator >(Pair<T> input1, T c)
        {
            return (dynamic)input1.X > c && (dynamic)input1.Y > c;
        }

        public static bool operator <(Pair<T> input1, T c)
        {
            return (dynamic)input1.X < c && (dynamic)input1.Y < c;
        }

        public static bool operator >=(Pair<T> input1, T c)
        {
            return (dynamic)input1.X >= c && (dynamic)input1.Y >= c;
        }

        public static bool operator <=(Pair<T> input1, T c)
        {
            return (dynamic)input1.X <= c && (dynamic)input1.Y <= c;
        }

        public static Pair<T> operator +(Pair<T> input1, Pair<T> input2)
        {
            // The dynamic sum is computed in T's own arithmetic, which for small integer types is
            // a wider type, then cast back to T.
            return new Pair<T>((T)((dynamic)input1.X + input2.X), (T)((dynamic)input1.Y + input2.Y));
        }

        public static Pair<T> operator +(Pair<T> input1, Delta<T> input2)
        {
            return new Pair<T>((T)((dynamic)input1.X + input2.DeltaX), (T)((dynamic)input1.Y + input2.DeltaY));
        }

        public static Pair<T> operator -(Pair<T> input1, Pair<T> input2)
        {
            return new Pair<T>((T)((dynamic)input1.X - input2.X), (T)((dynamic)input1.Y - input2.Y));
        }

        public static Pair<T> operator -(Pair<T> input1, Delta<T> input2)
        {
            return new Pair<T>((T)((dynamic)input1.X - input2.DeltaX), (T)((dynamic)input1.Y - input2.DeltaY));
        }

        public static Pair<T> operator -(Pair<T> input1)
        {
            // The dynamic multiply by -1 binds at run time to the scalar * operator, and the copy
            // constructor wraps the result.
            return new Pair<T>((dynamic)input1 * -1);
        }

        public static Pair<T> operator *(Pair<T> input1, T c)
        {
            return new Pair<T>((T)((dynamic)input1.X * c), (T)((dynamic)input1.Y * c));
        }

        public static Pair<T> operator *(T c, Pair<T> input1)
        {
            return new Pair<T>((T)((dynamic)input1.X * c), (T)((dynamic)input1.Y * c));
        }

        public static Pair<T> operator /(Pair<T> input1, T c)
        {
            // Integer T truncates, e.g. (7,9)/2 gives (3,4).
            return new Pair<T>((T)((dynamic)input1.X / c), (T)((dynamic)input1.Y / c));
        }

        public static Pair<T> operator %(Pair<T> input1, T c)
        {
            // Remainder per component, e.g. (7,9)%4 gives (3,1).
            return new Pair<T>((T)((dynamic)input1.X % c), (T)((dynamic)input1.Y % c));
        }

        #endregion

        #region IEquatable

        public bool Equals(Pair<T> other)
        {
            // If parameter is null, return false.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            //Compare equality of the actual fields
            return ((dynamic)X == other.X) && ((dynamic)Y == other.Y);
        }

        public override bool Equals(object obj)
        {
            // An object of another type becomes null through 'as', so the result is false.
            return Equals(obj as Pair<T>);
        }

        public override int GetHashCode()
        {
            // With component hashes 2 and 3: (91+2)*7+3 = 654. X and Y have public setters, so the
            // hash changes when a pair is mutated.
            return (((13 * 7) + X.GetHashCode()) * 7) + Y.GetHashCode();
        }

        #endregion
    }
}
