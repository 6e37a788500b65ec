using ModelSetupHistory.V1_0R25.Setup.Layout;
using System;
using System.Collections.Generic;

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

            // List.Equals compares references, not contents, so this is true only when both setups
            // hold the very same list instances.
            return this.Layout.Equals(other.Layout) &&
                   GroupScanConfigurations.Equals(other.GroupScanConfigurations);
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
