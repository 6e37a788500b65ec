using System.Collections.Generic;

namespace Minoza.Model.Tool
{
    /// <summary>
    ///     Compares two values using their own equality and hash code.
    /// </summary>
    /// <typeparam name="T">The type of the values to compare.</typeparam>
    /// <seealso cref="IEqualityComparer{T}" />
    internal class IntegerEqualityComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        ///     Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">The first object of type T to compare.</param>
        /// <param name="y">The second object of type T to compare.</param>
        /// <returns>
        ///     true if the specified objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(T x, T y)
        {
            // Throws NullReferenceException when x is null, and x equal to y holds only as far as
            // x's Equals says.
            return x.Equals(y);
        }

        /// <summary>
        ///     Returns a hash code for the specified object.
        /// </summary>
        /// <param name="obj">
        ///     The <see cref="T:System.Object" /> for which a hash code is to be returned.
        /// </param>
        /// <returns>
        ///     A hash code for the specified object.
        /// </returns>
        /// <exception cref="T:System.ArgumentNullException">
        ///     The type of <paramref name="obj" /> is a reference type and
        ///     <paramref name="obj" />
        ///     is null.
        /// </exception>
        public int GetHashCode(T obj)
        {
            // Throws NullReferenceException for a null reference.
            return obj.GetHashCode();
        }
    }
}
