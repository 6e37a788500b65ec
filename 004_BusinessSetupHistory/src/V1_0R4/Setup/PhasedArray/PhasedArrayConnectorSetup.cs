using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup.PhasedArray
{
    /// <summary>
    /// Setup de conector phased array
    /// </summary>
    public class PhasedArrayConnectorSetup : System.IEquatable<PhasedArrayConnectorSetup>
    {
        /// <summary>
        /// Identificador del conector
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Setup de la sonda
        /// </summary>
        public PhasedArrayProbeSetup Probe;

        /// <summary>
        /// Setup del adaptador
        /// </summary>
        public PhasedArrayAdapterSetup Adapter;

        /// <summary>
        /// Si el pulser esta seguro o no
        /// </summary>
        public bool PulseSafety;

        /// <summary>
        /// Volateje del pulser
        /// </summary>
        public double PulserVoltage;

        /// <summary>
        /// offset del elemento
        /// </summary>
        public uint ElementOffset;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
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
            // PulserVoltage matches within 1e-14. Probe and Adapter compare through their own
            // Equals, with two nulls counting as equal.
            return Identifier == other.Identifier && PulseSafety == other.PulseSafety && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14) &&
                   ElementOffset == other.ElementOffset && Equals(Probe, other.Probe) &&
                Equals(Adapter, other.Adapter);
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            // Null and other types fail the as-cast and return false before the typed overload
            // runs.
            var otherSetup = other as PhasedArrayConnectorSetup;
            if (otherSetup == null)
            {
                return false;
            }
            return Equals(otherSetup);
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
