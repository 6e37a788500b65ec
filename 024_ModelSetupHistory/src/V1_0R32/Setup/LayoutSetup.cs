using ModelSetupHistory.V1_0R32.Setup.Layout;
using System;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R32.Setup
{
    /// <summary>
    /// Screen dispositions and per-group scan configurations. Equals compares the lists' contents;
    /// a null list equals only another null list.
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

            return Utils.AreListEquals(Layout, other.Layout) &&
                   Utils.AreListEquals(GroupScanConfigurations, other.GroupScanConfigurations);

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
