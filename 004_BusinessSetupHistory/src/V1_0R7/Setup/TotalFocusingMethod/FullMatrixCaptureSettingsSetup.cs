namespace BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    /// <summary>
    /// Class describing a full matrix capture setup
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Full matrix capture action identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Analog gain of capture.
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// Connector identifier.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Pulse width.
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Pulser frequency.
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Active pulsers for the Full Matrix Capture action
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Active receivers for the Full Matrix Capture action
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // Identifier and connector must match exactly, and the three doubles use Comparison's
            // default tolerance. Pulsers and Receivers must hold the same channels in the same
            // order. Both lists have no initializer; two null lists match.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // This is an exact type check: an instance of a derived class never equals this one,
            // even with identical values.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Hashing on Identifier alone agrees with Equals, which requires identical
            // identifiers.
            return Identifier;
        }
    }
}
