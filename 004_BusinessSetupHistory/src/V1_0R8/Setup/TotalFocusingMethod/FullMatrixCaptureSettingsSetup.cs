/*
 * Holds full matrix capture settings for one connector: identifier, analog gain, pulse width,
 * pulser frequency, and pulser and receiver lists. Equals compares identifiers exactly, the
 * doubles approximately at Comparison's default tolerance, and the two lists in order. GetHashCode
 * returns Identifier, which Equals matches exactly, so equal settings always share a hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R8.Setup.TotalFocusingMethod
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

            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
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

            // The exact type test makes an instance of a subclass unequal to an instance of this
            // class even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so using it alone keeps equal objects on
            // equal hash codes despite the tolerant double comparisons.
            return Identifier;
        }
    }
}
