namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using Layout;

    /// <summary>
    /// Saved layout choices and per-group scan configurations. Unlike the other setups, this class
    /// has no Clone.
    /// </summary>
    public class LayoutSetup: IEquatable<LayoutSetup> {
        /// <summary>saves the selection of people regarding the layout </summary>
        public List<LayoutDisposition> Layout;

        public List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other) {
            // Both lists must be non-null on this instance before comparing.
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            return Layout.Equals(other.Layout) && GroupScanConfigurations.Equals(other.GroupScanConfigurations);
        }

        public override bool Equals(object other) => Equals(other as LayoutSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
