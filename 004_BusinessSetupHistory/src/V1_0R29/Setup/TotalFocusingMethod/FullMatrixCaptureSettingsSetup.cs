/*
 * Holds the acquisition settings of one full matrix capture: identifier, analog gain, connector,
 * pulse width and frequency, pulser and receiver element lists, an envelope flag and a sparsity
 * type. Equality checks every field, comparing the three doubles approximately and the lists in
 * order. The hash is the Identifier alone, which is compared exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R29.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;

        /// <summary>
        /// Pulsers and Receivers start null. Equals counts two null lists as equal and a null list
        /// as unequal to a set one.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;
        public TxMatrixSparsityType TxMatrixSparsity;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                   TFMEnvelopeEnabled == other.TFMEnvelopeEnabled &&
                   TxMatrixSparsity == other.TxMatrixSparsity;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check keeps a derived instance from equaling a base one.
            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier must match for equality, so returning it keeps equal setups on equal hash
            // codes.
            return Identifier;
        }
    }
}
