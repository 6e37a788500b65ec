/*
 * Holds the screen layout dispositions and the scan configurations for each group, compared by
 * content through the private ListEquals helper. The class has no Clone.
 */
using ModelSetupHistory.V1_0R21.Setup.Layout;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R21.Setup
{
    /// <summary>
    /// Layout dispositions and per-group scan configurations. Neither list has an initializer; Equals
    /// compares their contents, and a null list equals only another null list.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return ListEquals(Layout, other.Layout)
                   && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// ReferenceEquals first covers the same list and the case where both are null. A single
        /// null then fails. Otherwise SequenceEqual requires equal length and pairwise equal items
        /// in order, using each item type's default equality. Because the helper is generic, one
        /// method serves both list types.
        /// </summary>
        private static bool ListEquals<T>(List<T> first, List<T> second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if (first == null || second == null)
            {
                return false;
            }

            return first.SequenceEqual(second);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
