/*
 * Holds the screen layout as two lists, the layout dispositions and the per-group scan
 * configurations, and compares two layouts list by list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R3.Setup.Layout;

namespace ModelSetupHistory.V1_0R3.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        /// <summary>
        /// The lists are compared item by item, and two null lists count as equal.
        /// </summary>
        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || ListEquals(Layout, other.Layout) && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// The same reference, including two nulls, counts as equal, and exactly one null counts as
        /// unequal. Otherwise SequenceEqual needs the same length and each pair equal in order,
        /// using the items' default equality.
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
            // The hash comes from object identity, not from the two lists.
            return base.GetHashCode();
        }
    }
}
