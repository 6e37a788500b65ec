/*
 * Describes one full matrix capture setting: an identifier, analog gain, connector identifier,
 * pulse width and frequency, lists of pulser and receiver numbers, and an envelope flag. Equals
 * compares the integers and the flag exactly, the doubles with the library's default tolerance,
 * and the two lists in order. The object overload accepts only the exact runtime type, and the
 * hash is the identifier alone.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R14.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers have no initializer and start null. Equals counts two null lists
        /// as equal and a null list as unequal to a set one.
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

            // For the lists, reference equality covers a shared list or two nulls; otherwise both
            // must be set and SequenceEqual compares in order, so [1, 2] and [2, 1] differ.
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

            // Comparing GetType results rejects derived types as well as unrelated ones, so a base
            // instance and a derived one never compare equal in either direction.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal objects always share this hash.
            return Identifier;
        }
    }
}
