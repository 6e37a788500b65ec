/*
 * Holds the acquisition settings of one full matrix capture and gives them value equality. Gain,
 * pulse width and pulser frequency compare approximately, the element lists in order, and the rest
 * exactly. The hash rests on the identifier alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R25.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers have no initializer. Equals counts two null lists as equal and a
        /// null list as unequal to a set one.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The element lists compare in stored order, so pulsers [1,2] and [2,1] differ. The
            // reference test that opens each list check also covers two sides that share one list
            // instance.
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
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check keeps a derived instance from equalling a base one, unlike the
            // as-cast used by several sibling setups.
            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal settings always share this hash.
            // Settings that differ only in other fields collide.
            return Identifier;
        }
    }
}
