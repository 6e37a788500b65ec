using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R3.Setup.Layout;

namespace ModelSetupHistory.V1_0R3.Setup
{
    /// <summary>
    /// Layout dispositions and scan configurations for each group.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        /// <summary>
        /// Both lists are dereferenced on this instance, so they must be non-null.
        /// </summary>
        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            return ReferenceEquals(this, other) || Layout.Equals(other.Layout) && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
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
