using System;
using System.Collections.Generic;
using BaseUtil.Net.Collections;

namespace BusinessSetupHistory.V1_0R31.Setup.PhasedArray
{
    /// <summary>
    /// An adapter model with the phased array and conventional connectors it carries.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        public string Model;

        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        public bool Equals(PhasedArrayAdapterSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Throws NullReferenceException when this Model is null, while a null Model on the
            // other side only yields false.
            return Model.Equals(other.Model) &&
                   Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                   Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        public override bool Equals(object other)
        {
            // A derived adapter passes this cast and is compared on the base fields.
            var objectToCompare = other as PhasedArrayAdapterSetup;

            if (objectToCompare != null)
            {
                return Equals(objectToCompare);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public List<Conventional.ConventionalConnectorSetup> ConventionalConnectorSetups = new List<Conventional.ConventionalConnectorSetup>();
    }
}
