using BaseUtil.Net.Math;
using System;
using System.Xml.Serialization;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Sonde positionnement dans l'atelier.
    /// </summary>
    public class ProbePositioningSetup : IEquatable<ProbePositioningSetup>
    {
        /// <summary>
        /// Identifiant du canal.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Décalage de la sonde sur l'axe x du scan.
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// Décalage de la sonde sur l'axe y de l'index.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Angle de la sonde.
        /// </summary>
        public double SkewAngle;

        /// <summary>
        /// Si la sonde est une réceptrice
        /// </summary>
        public bool IsReceiver;

        /// <summary>
        /// Equal when the connector and the receiver flag match exactly and ScanOffset, IndexOffset
        /// and SkewAngle each differ by no more than the 1e-14 tolerance passed to Comparison.
        /// </summary>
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

            return ConnectorIdentifier == other.ConnectorIdentifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset, 1e-14) && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset, 1e-14) &&
                   Comparison.AreApproximatelyEqual(SkewAngle, other.SkewAngle, 1e-14) && IsReceiver == other.IsReceiver;
        }

        /// <summary>
        /// null or any object that is not a ProbePositioningSetup gives false through the typed
        /// overload.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ProbePositioningSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
