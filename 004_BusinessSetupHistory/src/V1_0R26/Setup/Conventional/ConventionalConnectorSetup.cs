/*
 * Describes one conventional connector as an identifier, a pulser probe and a receiver probe, a
 * pulser voltage and two indices. Equals compares all six fields, the voltage within a 1e-14
 * tolerance. The hash mixes only the two indices, which Equals compares exactly, so equal
 * connectors always hash alike.
 */
using System;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R26.Setup.Conventional
{
    //---------------------------------------------------------------------------------------
    // ConventionalConnectorSetup
    /// <summary>
    /// Description of conventional connector.
    /// </summary>
    public class ConventionalConnectorSetup : IEquatable<ConventionalConnectorSetup>
    {
        /// <summary>
        /// Connector identifier, compared in Equals.
        /// </summary>
        public uint Identifier;

        /// <summary>
        /// Both probes go through the static object.Equals(a, b), so two nulls match and a null on
        /// one side makes the connectors differ.
        /// </summary>
        public ConventionalProbeSetup ProbePulser;
        public ConventionalProbeSetup ProbeReceiver;
        public double PulserVoltage;
        public uint PulserIndex;
        public uint ReceiverIndex;
        //-----------------------------------------------------------------------------------
        public bool Equals(ConventionalConnectorSetup other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The chain stops at the first mismatch, so a differing Identifier ends the comparison
            // before any probe is examined.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(PulserVoltage, other.PulserVoltage, 1e-14)
                   && Equals(ProbePulser, other.ProbePulser)
                   && Equals(ProbeReceiver, other.ProbeReceiver)
                   && PulserIndex == other.PulserIndex
                   && ReceiverIndex == other.ReceiverIndex;
        }

        //-----------------------------------------------------------------------------------
        public override bool Equals(object other)
        {
            // The as cast turns null or a non-connector into null, and the typed overload answers
            // that with false.
            return Equals(other as ConventionalConnectorSetup);
        }

        //-----------------------------------------------------------------------------------
        public override int GetHashCode()
        {
            // unchecked lets the multiplication wrap instead of throwing if the build enables
            // overflow checking.
            unchecked { return (PulserIndex.GetHashCode() * 397) ^ ReceiverIndex.GetHashCode(); }
        }
    }
}
