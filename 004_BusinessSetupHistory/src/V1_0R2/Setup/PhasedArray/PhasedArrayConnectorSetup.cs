using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.PhasedArray
{
    /// <summary>
    /// Phased array connecteur d'un adapteur.
    /// </summary>
    public class PhasedArrayConnectorSetup : IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Identifiant du plug.
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Sonde associée au plug.
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Adapteur associé au plug.
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Protection de la sonde a l'impulsion électrique.
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Voltage de l'impulsion électrique [V].
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// Décalage de l'indice du premier élément entre la géométrie et l'électronique.
        /// </summary>
        public uint ElementOffset;

        /// <inheritdoc />
        public bool Equals(PhasedArrayConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier must match exactly. Probe and Adapter go through object.Equals, so null on
            // both sides counts as equal.
            return Identifier == other.Identifier && PulseSafety == other.PulseSafety && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset && Equals(Probe, other.Probe) && Equals(Adapter, other.Adapter);
        }

        /// <inheritdoc />
        public override bool Equals(object other)
        {
            // null or another type gives false before the typed overload is reached.
            var item = other as PhasedArrayConnectorSetup;
            return item != null && Equals(item);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
