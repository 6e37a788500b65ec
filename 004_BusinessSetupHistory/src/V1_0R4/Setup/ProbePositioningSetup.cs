using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Position of a probe on a connector. ConnectorIdentifier and IsReceiver must match exactly;
    /// the two offsets and the skew angle must match within 1e-14.
    /// </summary>
    public class ProbePositioningSetup : System.IEquatable<ProbePositioningSetup>
    {

        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Offset de scan
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Offset de indice
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Angulo de desviacion
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Es un receptor
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(ProbePositioningSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            return ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) &&
                IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// Determina si this es igual a other.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override bool Equals(object other)
        {
            // Any object that is not a ProbePositioningSetup, including null, becomes null through
            // the as-cast, and the typed overload then returns false.
            return Equals(other as ProbePositioningSetup);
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
