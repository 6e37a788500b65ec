using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R16.Setup.Layout;

namespace ModelSetupHistory.V1_0R16.Setup
{
    /// <summary>
    /// Screen layout dispositions and per-group scan configurations.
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

            // Both lists must be non-null on this side, or the call throws NullReferenceException.
            return Layout.Equals(other.Layout) && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return base.GetHashCode();
            }
        }
    }
}
