/*
 * Stores the acquisition settings of one full matrix capture and compares them by value. The
 * integer and flag fields must match exactly, the gain, pulse width and frequency go through
 * Comparison.AreApproximatelyEqual, and the pulser and receiver lists must match in order and
 * content. The hash is just Identifier, which Equals compares exactly, so equal settings hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R22.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;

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

            // Pulsers and Receivers are compared element by element in order. Two null lists
            // match, and a null list differs from a set one.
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

            // The exact type check means an instance of a derived class is never equal to a base
            // instance, even with the same field values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Two settings with Identifier 4 but different gains both hash to 4 and land in the
            // same bucket, where Equals then tells them apart.
            return Identifier;
        }
    }
}
