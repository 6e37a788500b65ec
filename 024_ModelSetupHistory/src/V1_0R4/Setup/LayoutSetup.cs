using System;
using System.Collections.Generic;
using System.Linq;
using ModelSetupHistory.V1_0R4.Setup.Layout;

namespace ModelSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// The Layout Layout Setup.
    /// </summary>
    public class LayoutSetup : IEquatable<LayoutSetup>
    {
        /// <summary>
        /// The Layout for the layouts number.
        /// </summary>
        public List<LayoutDisposition> Layout;

        /// <summary>
        /// The group scans configuration.
        /// </summary>
        public List<GroupScansConfiguration> GroupScanConfigurations;

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public bool Equals(LayoutSetup other)
        {
            // A null argument is never equal.
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return ListEquals(this.Layout, other.Layout)
                   && ListEquals(GroupScanConfigurations, other.GroupScanConfigurations);
        }

        private static bool ListEquals<T>(List<T> first, List<T> second)
        {
            if (ReferenceEquals(first, second)) { return true; }
            if (first == null || second == null) { return false; }
            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object, using all serialized parameters.
        /// </summary>
        public override bool Equals(object other)
        {
            // The as cast gives null for a null argument or another type, which the typed overload
            // rejects.
            return Equals(other as LayoutSetup);
        }

        /// <summary>
        /// Hash Code Calculation.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
