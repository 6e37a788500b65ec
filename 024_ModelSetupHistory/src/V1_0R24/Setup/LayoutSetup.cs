using System;
using System.Collections.Generic;
using ModelSetupHistory.V1_0R24.Setup.Layout;

namespace ModelSetupHistory.V1_0R24.Setup
{
    /// <summary>
    /// Layout dispositions and per-group scan configurations.
    /// </summary>
    [Serializable]
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        #region Fields

        public List<LayoutDisposition> Layout;
        public List<GroupScansConfiguration> GroupScanConfigurations;

        #endregion Fields

        #region Methods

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
            // List<T> does not override Equals, so each list matches only when both setups hold
            // the same list instance.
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

        #endregion Methods
    }
}
