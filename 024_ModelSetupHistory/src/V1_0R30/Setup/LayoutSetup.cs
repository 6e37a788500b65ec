using ModelSetupHistory.V1_0R30.Setup.Layout;
using System;
using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R30.Setup
{
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        /// <summary>
        /// Layout and GroupScanConfigurations must be non-null on this side before Equals is
        /// called.
        /// </summary>
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;
        public bool Equals(LayoutSetup other)
        {
            if (other == null)
            {
                return false;
            }

            // Reference shortcut that skips the list comparison when both sides are the same
            // instance.
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return this.Layout.Equals(other.Layout) &&
                   this.GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }
        public override bool Equals(object other) => Equals(other as LayoutSetup);
        public override int GetHashCode() => base.GetHashCode();
    }
}
