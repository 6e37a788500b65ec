/*
 * Holds one full-matrix-capture settings block: identifier, analog gain, connector identifier,
 * pulse width and frequency, and the pulser and receiver index lists. Equality compares the
 * integers exactly, the doubles approximately and the lists in order. The object overload demands
 * the exact same runtime type, so a subclass instance never equals a base instance.
 */
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R3.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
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
            // Pulsers and Receivers are compared in order. No list is created by default; two null
            // lists match, and a null list differs from a set one.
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
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Identifier is compared exactly in Equals, so equal objects always share this hash. Two
        /// settings with Identifier 7 both hash to 7 even if their gains differ; they simply
        /// collide.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
