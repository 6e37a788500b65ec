/*
 * Holds the screen layout dispositions and the scan configurations for each group, as two lists
 * that may be null. Equality compares both lists in order through a helper that handles null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R12.Setup.Layout;

namespace ModelSetupHistory.V1_0R12.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        /// <summary>
        /// May be null; ListEquals treats two null lists as equal.
        /// </summary>
        public List<LayoutDisposition> Layout;

        public List<GroupScansConfiguration> GroupScanConfigurations;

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

            return ListEquals(Layout, other.Layout) &&
                   ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// The same reference, including two nulls, gives true, and exactly one null gives false.
        /// Otherwise the elements are compared in order with their default equality. For example,
        /// null against an empty list gives false.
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

        public override bool Equals(Object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
    }
}
