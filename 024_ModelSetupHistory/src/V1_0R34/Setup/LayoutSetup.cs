using System.Collections.Generic;
using ModelSetupHistory.V1_0R34.Setup.Layout;


namespace ModelSetupHistory.V1_0R34.Setup
{
    /// <summary>
    /// Holds layout dispositions and per-group scan configurations. Neither list has a default.
    /// Equals compares the lists' contents; a null list equals only another null list.
    /// </summary>
    public class LayoutSetup: System.IEquatable<LayoutSetup>
    {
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

            return Utils.AreListEquals(Layout, other.Layout) && Utils.AreListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;
    }
}
