using System.Collections.Generic;

namespace ModelSetupHistory.V1_0R27.Setup
{
    public class LayoutSetup : System.IEquatable<LayoutSetup>
    {
        public List<Layout.LayoutDisposition> Layout;
        public List<Layout.GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // List<T> does not override Equals, so these lines compare list references, not list
            // contents.
            return this.Layout.Equals(other.Layout) &&
                this.GroupScanConfigurations.Equals(other.GroupScanConfigurations);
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
};
