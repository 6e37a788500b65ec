/*
 * Holds two nullable lists, layout dispositions and per-group scan configurations, and compares
 * them with a helper that treats null lists as values rather than failing.
 */
using ModelSetupHistory.V1_0R25.Setup.Layout;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelSetupHistory.V1_0R25.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        #region IEquatable
        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            return ListEquals(this.Layout, other.Layout) &&
                   ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// The same reference, including both null, counts as equal; exactly one null is unequal;
        /// otherwise items are compared in order with the default equality of T. For example, two
        /// null Layout lists plus two empty configuration lists make Equals true.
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
        #endregion
    }
}
