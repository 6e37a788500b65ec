using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R12.Setup.Layout;

namespace ModelSetupHistory.V1_0R12.Setup
{
    /// <summary>
    /// Screen layout: the list of dispositions, and a scan configuration for each group.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        public List<LayoutDisposition> Layout;

        public List<GroupScansConfiguration> GroupScanConfigurations;

        /// <summary>
        /// A null argument gives false, and the same instance gives true before either list is
        /// looked at.
        /// </summary>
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

            return Layout.Equals(other.Layout) &&
                   GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }

        public override bool Equals(Object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
    }
}
