using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Analog gain
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// Connector identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Pulse width
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Pulser frequency
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Pulsers in use
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Receivers in use
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// If true, compute envelope of TFM results along S axis
        /// </summary>
        public bool TFMEnvelopeEnabled;

        /// <summary>
        /// Pulsers and Receivers match when both are null and differ when only one is null. Their
        /// order matters: the lists [1, 2] and [2, 1] compare unequal.
        /// </summary>
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            return other != null
                && (ReferenceEquals(this, other)
                    || (Identifier == other.Identifier
                        && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                        && ConnectorIdentifier == other.ConnectorIdentifier
                        && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                        && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                        && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                        && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                        && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled));
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requiring the exact runtime type makes a subclass instance compare unequal even when
            // every field matches, which keeps the comparison symmetric.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal settings share a hash. Changing
            // Identifier while the object sits in a hash set or dictionary key makes it
            // unreachable there.
            return Identifier;
        }
    }
}
