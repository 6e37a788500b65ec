using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R19.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Inspection setup raw data: FullMatrixCaptureSettingsSetup
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Settings identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gain of the amplifier, in dB (between 0 dB and 40 dB)
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// Used connector for this TFM setting
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// PW for Full Matrix Capture (FMC) focusing
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Pulser frequency
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Pulsing elements, the order is important
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Receiving elements, the order is important
        /// </summary>
        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;

        /// <summary>
        /// Pulser and receiver lists are compared in order, since element order matters. Both lists
        /// start null: two null lists match, and a null list differs from a set one.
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

            return
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
        }

        /// <summary>
        /// The exact type check rejects derived instances, unlike the as-cast used by most other
        /// setup records.
        /// </summary>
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is one of the compared fields, so equal settings always share a hash.
            return Identifier;
        }
    }
}
