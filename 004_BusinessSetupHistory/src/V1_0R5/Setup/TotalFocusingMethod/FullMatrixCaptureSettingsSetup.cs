/*
 * Describes one full matrix capture acquisition by identifier, analog gain, connector, pulse
 * width, pulser frequency and the pulser and receiver element lists, and compares two acquisitions
 * by value. GetHashCode uses only Identifier, which Equals compares exactly, so equal settings
 * share a hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        #region Descriptors
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// These fields have no initializer, so both element lists stay null until they are
        /// assigned.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        #endregion

        #region Public methods
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Pulsers and Receivers are compared in order. They have no initializer; two
            // null lists match, and a null list differs from a set one.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Because of this exact type check, Equals(object) rejects an instance of a subclass.
            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Example: two settings with Identifier 7 both hash to 7 even if their gains differ,
            // and Equals then tells them apart.
            return Identifier;
        }
        #endregion
    }
}
