/*
 * Holds the layout dispositions and per-group scan configurations. Two layouts are equal when
 * Utils.AreListEquals accepts both lists, and no Clone is offered.
 */
using ModelSetupHistory.V1_0R35.Setup.Layout;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ModelSetupHistory.V1_0R35.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        #region EqualityComparison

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

            // Layout is checked before GroupScanConfigurations, and the second list is compared
            // only when the first matches.
            return Utils.AreListEquals(this.Layout, other.Layout) && Utils.AreListEquals(GroupScanConfigurations, other.GroupScanConfigurations);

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
