using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BusinessSetupHistory.V1_0R4.Setup.Conventional;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup de adaptador
    /// </summary>
    public class PhasedArrayAdapterSetup : System.IEquatable<PhasedArrayAdapterSetup>
    {
        /// <summary>
        /// Modelo del adaptador
        /// </summary>
        public string Model;

        /// <summary>
        /// Conectores del arreglo phased
        /// </summary>
        public List<PhasedArrayConnectorSetup> PhasedArrayConnectorSetups = new List<PhasedArrayConnectorSetup>();

        /// <summary>
        /// Conectores convencionales
        /// </summary>
        public List<ConventionalConnectorSetup> ConventionalConnectorSetups = new List<ConventionalConnectorSetup>();

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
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
            // Model compares ordinally. Both connector lists go through the collections helper
            // rather than SequenceEqual. The lists start empty, so they are not null unless a
            // caller assigns null.
            return Equals(Model, other.Model) && Comparison.IsContentEqual(PhasedArrayConnectorSetups, other.PhasedArrayConnectorSetups) &&
                Comparison.IsContentEqual(ConventionalConnectorSetups, other.ConventionalConnectorSetups);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            var otherSetup = other as PhasedArrayAdapterSetup;
            // Null and unrelated types fail the cast and give false without reaching the field
            // comparison.
            return otherSetup != null && Equals(otherSetup);
        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
