/*
 * Holds one full-matrix-capture acquisition setting, tagged by Identifier, and compares two
 * settings field by field. The identifier, the connector and the envelope flag must match exactly.
 * Gain, pulse width and frequency match within the default tolerance of AreApproximatelyEqual, and
 * the pulser and receiver lists match element by element in order. Context groups refer to a
 * setting by its number through FullMatrixCaptureSettingsIdentifier.
 */
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Pulsers and Receivers start null. Equals counts two null lists as equal and a null list
    /// as unequal to a set one.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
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

            return Identifier == other.Identifier
                   && Math.Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Math.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Math.Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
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

            // The runtime types must match exactly, so an instance of a derived type never equals
            // a base instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equal settings always share Identifier, so this hash agrees with Equals. Settings
            // that share an Identifier but differ elsewhere simply collide.
            return Identifier;
        }
    }
}
