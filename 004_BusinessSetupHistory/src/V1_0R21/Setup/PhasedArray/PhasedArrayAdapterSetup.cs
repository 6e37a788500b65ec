/*
 * Describes an adapter by its model plus the phased-array and conventional connectors it carries,
 * and compares two adapters by value.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R21.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R21.Setup.PhasedArray
{
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>  
    {
        public string Model;
        /// <summary>
        /// Both connector lists start empty rather than null.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        #region IEquatable<PhasedArrayAdapterSetup> implementation
        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null) 
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Model may be null on either instance. If other.Model is null while this Model is
            // set, the result is false.
            return string.Equals(Model, other.Model)
                && this.PhasedArrayConnectorSetups.IsContentEqual(other.PhasedArrayConnectorSetups)
                && this.ConventionalConnectorSetups.IsContentEqual(other.ConventionalConnectorSetups);
        }
        #endregion

        #region Overrides of object
        public override bool Equals(object other)
        {
            var otherAsPhasedArrayAdapterSetup = other as PhasedArrayAdapterSetup;
            // The explicit null check turns a non-adapter argument into false before the typed
            // Equals is reached.
            return otherAsPhasedArrayAdapterSetup != null && this.Equals(otherAsPhasedArrayAdapterSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
