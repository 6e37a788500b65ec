/*
 * Holds one full-matrix capture configuration: an identifier, analog gain, connector, pulse width
 * and frequency, pulser and receiver element lists, and an envelope flag. Equals matches
 * identifier, connector and flag exactly and the three doubles within a tolerance, and the hash is
 * just Identifier. FullMatrixCaptureTechnologySetup compares lists of these in order.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R15.Setup.TotalFocusingMethod
{

    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;

        /// <summary>
        /// Unlike the other lists in these setups, Pulsers and Receivers get no initializer and
        /// stay null until assigned.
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

            // Pulsers and Receivers match when both are null, and differ when only one is null.
            // Otherwise they compare in order, so the same elements in a different order are
            // unequal. Gain, width and frequency use the two-argument tolerance overload.
            return Identifier == other.Identifier &&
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
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Requiring the exact runtime type keeps derived instances from matching.
            return obj.GetType() == this.GetType() && Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equal objects always share Identifier, which is compared exactly, so returning it
            // directly is consistent with Equals; identifier 7 hashes to 7.
            return Identifier;
        }
    }
}
