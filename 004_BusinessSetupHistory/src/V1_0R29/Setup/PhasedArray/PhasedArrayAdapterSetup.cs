using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R29.Setup.Conventional;
using BusinessSetupHistory.V1_0R29.Setup.Enums;

namespace BusinessSetupHistory.V1_0R29.Setup.PhasedArray
{
    /// <summary>
    /// For very first version, it is more easier to have a copy of the Phased Array connectors as an other Phased Array instrument instead of sharing the same.
    /// When we would do AcQL command on this setup to put it back inside the instrument, we would have some difficulties.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <summary>
        /// Model may be null on either side; two null Models count as equal. The connector lists
        /// are compared through the Collections Comparison helper, not SequenceEqual.
        /// </summary>
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return string.Equals(Model, other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// A null or non-adapter argument yields false.
        /// </summary>
        public override bool Equals(object other)
        {
            var otherCompare = other as PhasedArrayAdapterSetup;
            return otherCompare != null && Equals(otherCompare);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
