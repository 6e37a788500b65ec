using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R2.Setup.Layout;

namespace ModelSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Layout dispositions and per-group scan configurations.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            // A null argument is never equal.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Both lists must be non-null on this instance.
            return Layout.Equals(other.Layout) && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }


        /// <summary>
        /// Null or any object that does not cast to LayoutSetup yields false.
        /// </summary>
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
