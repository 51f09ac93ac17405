/*
 * Static factory helpers that build or copy generic Pair<T> values, with T limited to convertible,
 * equatable types.
 */
using System;

namespace Plugin.SEM.Interfaces
{
    public static class Pair
    {
        public static Pair<T> Create<T>(T x, T y)
            where T : IConvertible, IEquatable<T>
        {
            return new Pair<T>(x, y);
        }

        public static Pair<T> From<T>(Pair<T> other) where T : IConvertible, IEquatable<T>
        {
            return other.Clone();
        }
    }
}
