/*
 * Describes a conventional connector by its identifier, pulser voltage, pulsing and receiving
 * probes and their indexes, and compares connectors by value across all of them, with the voltage
 * compared within tolerance.
 */
using System;
using BaseUtil.Net.Math;

//******************************************************************************
namespace BusinessSetupHistory.V1_0R3.Setup.Conventional
{
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        #region Methods

        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The probes may be null on both sides.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage) && Equals(ProbePulser, other.ProbePulser)
                && Equals(ProbeReceiver, other.ProbeReceiver) && PulserIndex == other.PulserIndex && ReceiverIndex == other.ReceiverIndex;
        }

        public override bool Equals(object other)
        {
            return other is ConventionalConnectorSetup && this.Equals(other as ConventionalConnectorSetup);
        }

        public override int GetHashCode()
        {
            // Only the two indexes are hashed, and Equals also requires them to match, so equal
            // connectors always share a hash; for example, PulserIndex 2 and ReceiverIndex 3 give
            // 2*397=794, and 794^3=793.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
        #endregion

        #region Fields

        public uint Identifier;
        /// <summary>
        /// Both probes are compared through the static object.Equals, which calls
        /// ConventionalProbeSetup.Equals only when neither side is null.
        /// </summary>
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;
    #endregion
    }
}
