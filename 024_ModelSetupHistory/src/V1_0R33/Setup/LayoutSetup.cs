using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using ModelSetupHistory.V1_0R33.Setup.Layout;

namespace ModelSetupHistory.V1_0R33.Setup
{
    /// <summary>
    /// Screen layout dispositions and per-group scan configurations. Equals compares the lists'
    /// contents; a null list equals only another null list.
    /// </summary>
    public class LayoutSetup : System.IEquatable<LayoutSetup>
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

            return Utils.AreListEquals(this.Layout, other.Layout) && Utils.AreListEquals(this.GroupScanConfigurations, other.GroupScanConfigurations);
        }

        public override bool Equals(object other)
        {
            return this.Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
