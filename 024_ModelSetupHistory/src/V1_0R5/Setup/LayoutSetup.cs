namespace ModelSetupHistory.V1_0R5.Setup
{
    using System;
    using System.Collections.Generic;

    using ModelSetupHistory.V1_0R5.Setup.Layout;

    /// <summary>
    /// Screen layout dispositions and scan configurations per group.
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

            // List<T> does not override Equals, so these compare list references, not contents. A
            // null list on this side throws.
            return Layout.Equals(other.Layout)
                && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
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
