using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R2.Setup.Conventional;
using System;
using System.Collections.Generic;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    /// <summary>
    /// Constitution de l'adapteur du TMS.
    /// </summary>
    public class PhasedArrayAdapterSetup : IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Modèle de l'adapteur.
        /// </summary>
        public string Model;

        /// <summary>
        /// Plug Phased Array disponible sur l'adapteur.
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// Plug conventionnel disponible sur l'adapteur.
        /// </summary>
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <inheritdoc />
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

            // A null Model on either side equals only another null Model. Model is compared exactly
            // and is case-sensitive.
            // Both connector lists go through Comparison.IsContentEqual.
            return string.Equals(Model, other.Model) && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups)
                                             && Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // null or another type gives false before the typed overload is reached.
            var item = other as PhasedArrayAdapterSetup;
            return item != null && Equals(item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
