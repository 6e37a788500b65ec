/*
 * Describes full matrix capture settings for one connector: an identifier, analog gain, pulse
 * width, pulser frequency, pulser and receiver index lists, and an envelope flag. Equals compares
 * the identifiers and the flag exactly and the doubles approximately, and treats the two lists as
 * ordered sequences.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod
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
            // Pulsers and Receivers have no initializer: they match when both are null, and differ
            // when only one is. Gain, width and frequency use the two-argument tolerance
            // overload.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) && ConnectorIdentifier == other.ConnectorIdentifier && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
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
            // Requiring the exact runtime type means an instance of a derived type never equals
            // one of this type through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal objects always share this hash
            // even though their doubles only need to be approximately equal.
            return Identifier;
        }
    }
}
