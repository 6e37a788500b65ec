/*
 * Describes one full matrix capture settings entry: identifier, analog gain, connector, pulse
 * width, pulser frequency, the pulser and receiver element lists and a TFM envelope flag. The
 * typed Equals compares the identifiers exactly and the doubles approximately. The hash code uses
 * only Identifier, which equal entries always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R23.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers have no initializer, so they stay null until assigned.
        /// </summary>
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

            // Pulsers and Receivers match when both are null or both hold the same elements.
            // Element order counts.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                && ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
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

            // The runtime types must match exactly, so an instance of a derived class never equals
            // a base instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Hashing only Identifier keeps equal objects on equal hashes despite the approximate
            // doubles; entries with the same identifier but other differences just share a bucket.
            return Identifier;
        }
    }
}
