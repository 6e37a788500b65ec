using System.Collections.Generic;
using ModelSetupHistory.V1_0R19.Setup.Layout;

namespace ModelSetupHistory.V1_0R19.Setup
{
    public class LayoutSetup : System.IEquatable<LayoutSetup>
    {
        #region Fields

        public List<LayoutDisposition> Layout;

        public List<GroupScansConfiguration> GroupScanConfigurations;

        #endregion Fields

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

            // List<T> does not override Equals, so this compares list references, not contents.
            // Both lists must also be non-null.
            return this.Layout.Equals(other.Layout) && this.GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }

        public override bool Equals(object other)
        {
            return Equals(other as LayoutSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode(); // disable "Overrides Add GetHashCode" warning.
        }
    }
}
