using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R18.Setup.Layout;

namespace ModelSetupHistory.V1_0R18.Setup
{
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

                // List<T>.Equals is reference identity, so these lists match only when both setups
                // hold the same list instances. A null Layout here throws.
                return Layout.Equals(other.Layout) && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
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
