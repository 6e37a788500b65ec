using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Setup
{
    /// <summary>
    /// List comparison shared by the setups' Equals methods.
    /// </summary>
    internal static class SetupListEquality
    {
        /// <summary>
        /// The same list, or two null lists, are equal; a null list never equals a present one.
        /// Otherwise the items must match in order through their own equality.
        /// </summary>
        internal static bool AreEqual<T>(IReadOnlyList<T> first, IReadOnlyList<T> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            return first != null && second != null && first.SequenceEqual(second);
        }
    }
}
