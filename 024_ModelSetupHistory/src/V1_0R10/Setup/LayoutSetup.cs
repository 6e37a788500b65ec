/*
 * Holds the view layout dispositions and the per-group scan configurations, and compares two
 * layouts by both lists in order. The hash comes from object, so it follows the instance and not
 * the list contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R10.Setup.Layout;

namespace ModelSetupHistory.V1_0R10.Setup
{
    /// <summary>
    /// Container for layout setup.
    /// Describes the position and size of the views.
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

            return ListEquals(Layout, other.Layout) && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }
        /// <summary>
        /// The same list or two null lists count as equal and exactly one null as unequal;
        /// otherwise items are compared in order with their own equality, so [a, b] and [b, a]
        /// differ.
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
