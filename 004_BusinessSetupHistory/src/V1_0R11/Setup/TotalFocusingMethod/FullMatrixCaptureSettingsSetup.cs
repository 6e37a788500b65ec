/*
 * Holds one full-matrix capture setting: an identifier, a connector, gain and pulse values, pulser
 * and receiver lists, and an envelope flag. Equality is exact for the integer and flag fields,
 * approximate with the default tolerance for the three doubles, and order-sensitive for the two
 * lists. Equals(object) requires the exact runtime type, so a subclass instance never equals a
 * base instance. FullMatrixCaptureTechnologySetup compares its SettingsSetups list through these
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;

        /// <summary>
        /// These lists start null. Equals counts two null lists as equal and a null list as
        /// unequal to a set one; otherwise order matters.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;

        #region IEquatable implementation

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Each list test starts with a reference comparison, which covers both null and the
            // same instance. SequenceEqual runs only when both lists are set, so a null list never
            // throws here. Pulsers [1,2] against [2,1] fails because elements are compared
            // position by position.
            bool isEqual = Identifier == other.Identifier &&
                           Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                           ConnectorIdentifier == other.ConnectorIdentifier &&
                           Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                           Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                           (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                           (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                           TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;

            return isEqual;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Because the runtime types must match exactly, a derived instance and a base instance
            // compare unequal in both directions.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equals requires equal Identifiers, so equal settings always share this hash.
            // Settings that differ only in other fields collide, which is allowed.
            return Identifier;
        }
        #endregion
    }
}
