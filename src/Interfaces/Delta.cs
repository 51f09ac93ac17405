/*
 * A generic pair of X and Y offsets that can be serialized, with arithmetic operators that work
 * for any numeric T by resolving the operation at run time through dynamic. Equality compares the
 * two components, and the == and != operators handle nulls before calling Equals.
 */
using System;
using System.Runtime.Serialization;

namespace Plugin.SEM.Interfaces
{
    /// <summary>
    /// IsReference keeps object identity during serialization, so a Delta shared by several objects
    /// is written once and referenced after that.
    /// </summary>
    [DataContract(IsReference = true)]
    public class Delta<T> : IEquatable<Delta<T>> where T : IConvertible, IEquatable<T>
    {
        [DataMember]
        public T DeltaX { get; set; }

        [DataMember]
        public T DeltaY { get; set; }

        public Delta() { }

        public Delta(T x, T y)
        {
            DeltaX = x;
            DeltaY = y;
        }

        /// <summary>
        /// The other delta must not be null, because its properties are read directly.
        /// </summary>
        public Delta(Delta<T> other) : this(other.DeltaX, other.DeltaY)
        {
        }

        public override string ToString()
        {
            return $"DeltaX={DeltaX}, DeltaY={DeltaY}";
        }

        /// <summary>
        /// This changes the current instance in place, while the arithmetic operators each return a
        /// new instance.
        /// </summary>
        public void CopyValueFrom(Delta<T> second)
        {
            DeltaX = second.DeltaX;
            DeltaY = second.DeltaY;
        }

        public static bool operator ==(Delta<T> input1, Delta<T> input2)
        {
            // The cast to object makes this a reference check, so it doesn't call this operator
            // again.
            if ((object)input1 == null)
            {
                return (object)input2 == null;
            }
            return input1.Equals(input2);
        }
        public static bool operator !=(Delta<T> input1, Delta<T> input2)
        {
            if ((object)input1 == null)
            {
                return (object)input2 != null;
            }
            return !input1.Equals(input2);
        }
        public static Delta<T> operator +(Delta<T> input1, Delta<T> input2)
        {
            // T has no arithmetic constraint, so dynamic picks the + at run time and the result is
            // cast back to T. For int, (1,2)+(3,4) gives (4,6).
            return new Delta<T>((T)((dynamic)input1.DeltaX + input2.DeltaX), (T)((dynamic)input1.DeltaY + input2.DeltaY));
        }
        public static Delta<T> operator -(Delta<T> input1, Delta<T> input2)
        {
            return new Delta<T>((T)((dynamic)input1.DeltaX - input2.DeltaX), (T)((dynamic)input1.DeltaY - input2.DeltaY));
        }
        public static Delta<T> operator -(Delta<T> input1)
        {
            return new Delta<T>((dynamic)input1 * -1);
        }
        public static Delta<T> operator *(Delta<T> input1, T c)
        {
            return new Delta<T>((T)((dynamic)input1.DeltaX * c), (T)((dynamic)input1.DeltaY * c));
        }
        public static Delta<T> operator *(T c, Delta<T> input1)
        {
            return new Delta<T>((T)((dynamic)input1.DeltaX * c), (T)((dynamic)input1.DeltaY * c));
        }
        public static Delta<T> operator /(Delta<T> input1, T c)
        {
            // For integer T this truncates toward zero, so (7,-7)/2 gives (3,-3), and a zero c
            // throws DivideByZeroException.
            return new Delta<T>((T)((dynamic)input1.DeltaX / c), (T)((dynamic)input1.DeltaY / c));
        }
        public static Delta<T> operator %(Delta<T> input1, T c)
        {
            // The remainder keeps the sign of each component, so (7,-7)%3 gives (1,-1).
            return new Delta<T>((T)((dynamic)input1.DeltaX % c), (T)((dynamic)input1.DeltaY % c));
        }
        public bool Equals(Delta<T> other)
        {
            if ((object)other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The dynamic == uses the runtime type's equality operator, so a double NaN component
            // never compares equal.
            return (dynamic)DeltaX == other.DeltaX && (dynamic)DeltaY == other.DeltaY;
        }
        public override bool Equals(object obj)
        {
            return this.Equals(obj as Delta<T>);
        }
        public override int GetHashCode()
        {
            // Order matters. For int, (1,2) hashes to (91+1)*7+2=646 and (2,1) hashes to 652.
            return (((13 * 7) + this.DeltaX.GetHashCode()) * 7) + this.DeltaY.GetHashCode();
        }
    }
}
