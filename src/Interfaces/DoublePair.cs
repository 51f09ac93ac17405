/*
 * Two-dimensional double vector built on Pair<double>, with copy constructors, Euclidean length,
 * formatting and arithmetic operators; every operator returns a new DoublePair and leaves both
 * operands unchanged, while CopyValueFrom overwrites the receiver in place.
 */
using System;

namespace Plugin.SEM.Interfaces
{
    public class DoublePair : Pair<double>
    {
        public DoublePair()
        {
        }

        public DoublePair(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public DoublePair(DoublePair other)
            : this(other.X, other.Y)
        {
        }

        public DoublePair(Pair<double> other)
            : this(other.X, other.Y)
        {
        }

        public string ToString(string fmt)
        {
            // The format string is applied to each coordinate separately.
            return $"X={X.ToString(fmt)}, Y={Y.ToString(fmt)}";
        }

        public double Length()
        {
            // Euclidean norm, e.g. (3, 4) gives sqrt(9 + 16) = 5.
            return Math.Sqrt(X * X + Y * Y);
        }

        public void CopyValueFrom(DoublePair second)
        {
            X = second.X;
            Y = second.Y;
        }

        public static DoublePair operator +(DoublePair input1, DoublePair input2)
        {
            return new DoublePair(input1.X + input2.X, input1.Y + input2.Y);
        }

        public static DoublePair operator -(DoublePair input1, DoublePair input2)
        {
            return new DoublePair(input1.X - input2.X, input1.Y - input2.Y);
        }

        public static DoublePair operator *(DoublePair input1, double c)
        {
            return new DoublePair(input1.X * c, input1.Y * c);
        }

        public static DoublePair operator *(double c, DoublePair input1)
        {
            return new DoublePair(input1.X * c, input1.Y * c);
        }

        public static DoublePair operator /(DoublePair input1, double c)
        {
            // Dividing by zero throws nothing: IEEE double division yields infinity or NaN
            // components.
            return new DoublePair(input1.X / c, input1.Y / c);
        }

        public static DoublePair CreateFrom(DoublePair other)
        {
            // Unlike the copy constructor, a null argument comes back as null instead of being
            // dereferenced.
            return other == null ? null : new DoublePair(other.X, other.Y);
        }
    }
}
