using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R6.Setup.Layout;

namespace ModelSetupHistory.V1_0R6.Setup
{
    /// <summary>
    /// Layout dispositions and per-group scan configurations.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        #region Members

        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        #endregion Members

        #region Operators

        /// <summary>
        /// Both lists are dereferenced here, so they must be non-null on this instance.
        /// </summary>
        public bool Equals(LayoutSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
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

        #endregion Operators
    }
}
