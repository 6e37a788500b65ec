/*
 * Holds the acquisition settings of one full matrix capture: identifier, analog gain, connector,
 * pulse width and frequency, pulser and receiver element lists, an envelope flag and a transmit
 * sparsity type. Equals compares every field. Doubles use the default approximate tolerance and
 * the element lists are compared in order. The hash is the identifier alone, which Equals matches
 * exactly.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth; // ns

        public double PulserFrequency;

        /// <summary>
        /// Has no initializer, so Pulsers and Receivers stay null until assigned. Equals allows for
        /// that.
        /// </summary>
        public List<int> Pulsers;

        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;

        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Each element list matches when both fields hold the same reference, which also covers
        /// both being null, or when both are non-null and hold the same values in the same order. A
        /// single null list fails, and [1, 2] against [2, 1] fails.
        /// </summary>
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // also TFMEnvelopeEnabled
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && 
                   ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                   && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled
                   && TxMatrixSparsity == other.TxMatrixSparsity;
        }

        /// <summary>
        /// Unlike the setup types here that cast with as, this rejects any object whose runtime
        /// type differs, so a derived instance never equals a base one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Identifier is compared exactly in Equals, so equal settings share this hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
