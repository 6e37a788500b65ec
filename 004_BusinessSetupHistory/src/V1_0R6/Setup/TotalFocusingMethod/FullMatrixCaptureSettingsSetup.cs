using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents all the FullMatrixCapture settings setups.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Unique identifier
        /// </summary>
        public int Identifier;
        /// <summary>
        /// Analog pre-gain [dB]
        /// </summary>
        public double AnalogGain;
        /// <summary>
        /// Identifier of phased array probe connector
        /// </summary>
        public uint ConnectorIdentifier;
        /// <summary>
        /// Pulse Width [ns]
        /// </summary>
        public double PulseWidth;
        /// <summary>
        /// Pulser frequency [Hz]
        /// </summary>
        public double PulserFrequency;
        /// <summary>
        /// Pulse n° to turn ON.
        /// </summary>
        public List<int> Pulsers;
        /// <summary>
        /// Receiver n° to turn ON
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Indicates whether the current <see cref="FullMatrixCaptureSettingsSetup"/> is equal to another <see cref="FullMatrixCaptureSettingsSetup"/>.
        /// </summary>
        /// <param name="other">The <see cref="FullMatrixCaptureSettingsSetup"/> to compare with this instance.</param>
        /// <returns>True if the current <see cref="FullMatrixCaptureSettingsSetup"/> is equal to another <see cref="FullMatrixCaptureSettingsSetup"/>.</returns>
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

            // Identifier and ConnectorIdentifier must match exactly, and the three measurements
            // use Comparison's default tolerance. Pulsers and Receivers must hold the same numbers
            // in the same order. Neither list is initialised here; two null lists match, and a
            // null list differs from a set one.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                    (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                    (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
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
            // The exact type check means a derived instance never equals a base instance, unlike
            // the setups that use an as cast.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="FullMatrixCaptureSettingsSetup"/>.</returns>
        public override int GetHashCode()
        {
            // Equal settings always share Identifier, so hashing it alone stays consistent with
            // Equals. Settings that differ only in other fields share a hash.
            return Identifier;
        }
    }
}
