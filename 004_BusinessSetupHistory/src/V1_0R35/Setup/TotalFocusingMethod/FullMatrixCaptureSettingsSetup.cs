/*
 * Holds the acquisition settings of one full matrix capture: identifier, analog gain, connector,
 * pulse width and frequency, the pulser and receiver element lists, the envelope flag and the
 * transmit sparsity type. Equality is by value, and the hash is the Identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public UInt32 ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Unlike the lists in the other setups, these have no initializer, so they start null, and
        /// Equals handles that.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;
        public BusinessSetupHistory.V1_0R35.Setup.Enums.TxMatrixSparsityType TxMatrixSparsity;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Pulsers and Receivers are equal when both are null or both hold the same sequence,
            // and SequenceEqual is only called on non-null lists. Their element order matters. The
            // gain, pulse width and frequency use the two-argument overload.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled &&
                   TxMatrixSparsity == other.TxMatrixSparsity;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // Only the exact same runtime type can match, so a derived instance never equals a
            // base one.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal setups always share this hash.
            // For example, setup 7 hashes to 7.
            return Identifier;
        }
    }
}
