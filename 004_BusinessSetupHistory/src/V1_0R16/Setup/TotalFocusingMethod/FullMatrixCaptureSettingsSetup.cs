/*
 * Holds one full-matrix-capture setting: identifier, target connector, analog gain, pulse width
 * and frequency, pulser and receiver element lists, and the envelope flag. Equality is by value.
 * The hash uses only Identifier, which Equals compares exactly, so equal settings always hash
 * alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R16.Setup.TotalFocusingMethod {
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup> {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// In Equals the lists are first compared by reference, so the same instance on both sides
        /// matches without being walked.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;

        public bool Equals(FullMatrixCaptureSettingsSetup other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Pulsers and Receivers match when both are null and are otherwise compared in order, so
            // [1, 2] and [2, 1] differ. The doubles use the default tolerance of AreApproximatelyEqual, not an
            // explicit one.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                   TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // Comparing exact runtime types means an instance of a derived class never equals a
            // base instance, even when all fields agree.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode() {
            return Identifier;
        }
    }
}
