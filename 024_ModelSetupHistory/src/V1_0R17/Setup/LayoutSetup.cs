/*
 * Compares two layout setups by their layout dispositions and their group scan configurations,
 * each list in order.
 */
namespace ModelSetupHistory.V1_0R17.Setup {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Layout;

    public class LayoutSetup: IEquatable<LayoutSetup> {
        /// <summary>saves the selection of people regarding the layout </summary>
        public List<LayoutDisposition> Layout;

        /// <summary>
        /// Scan configurations per group, compared in order by ListEquals in the same way as
        /// Layout.
        /// </summary>
        public List<GroupScansConfiguration> GroupScanConfigurations;

        public bool Equals(LayoutSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            return ListEquals(Layout, other.Layout) && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        /// <summary>
        /// The same reference, including both null, is equal; exactly one null is unequal;
        /// otherwise items are compared in order with their default equality.
        /// </summary>
        private static bool ListEquals<T>(List<T> first, List<T> second) {
            if (ReferenceEquals(first, second)) {
                return true;
            }

            if (first == null || second == null) {
                return false;
            }

            return first.SequenceEqual(second);
        }

        public override bool Equals(object other) => Equals(other as LayoutSetup);

        public override int GetHashCode() => base.GetHashCode();
    }
}
