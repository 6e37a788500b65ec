/*
 * Holds the settings for one full matrix capture: identifier, analog gain, connector, pulse width
 * and frequency, the pulser and receiver index lists, and an envelope flag. Equals compares the
 * scalars exactly or with the comparison's default tolerance, and the index lists element by
 * element in order.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;


namespace BusinessSetupHistory.V1_0R12.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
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

            // Pulsers [1, 2] and [2, 1] are unequal because SequenceEqual follows list order.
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
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // An instance of a derived type never equals this one.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly, so equal settings share this hash.
            return Identifier;
        }
    }
}
