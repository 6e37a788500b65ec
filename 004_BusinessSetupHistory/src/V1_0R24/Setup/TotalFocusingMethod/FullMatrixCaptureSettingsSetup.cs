/*
 * Holds one capture configuration: identifier, connector, analog gain, pulse width, pulser
 * frequency, pulser and receiver element lists, and an envelope flag. Context groups refer to it
 * through FullMatrixCaptureSettingsIdentifier, and the technology setup compares lists of these
 * settings in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R24.Setup.TotalFocusingMethod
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
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // In each list clause, the reference test passes for two nulls or for one shared list.
            // Otherwise both lists must be set and equal element by element in order, so [1, 2]
            // differs from [2, 1].
            return Identifier == other.Identifier
                   && AnalogGain.AreApproximatelyEqual(other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && PulseWidth.AreApproximatelyEqual(other.PulseWidth)
                   && PulserFrequency.AreApproximatelyEqual(other.PulserFrequency)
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

            // The runtime types must match exactly before the typed compare runs, so a derived
            // instance never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so hashing it alone keeps equal objects on
            // equal hashes.
            return Identifier;
        }
    }
}
