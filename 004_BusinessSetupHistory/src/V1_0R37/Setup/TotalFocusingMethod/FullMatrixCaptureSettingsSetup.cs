/*
 * Holds the acquisition settings for one full matrix capture: an identifier, gain, connector,
 * pulse width and frequency, the pulser and receiver element lists, the envelope flag and the
 * transmit matrix sparsity. Equals compares the integers and enums exactly, the three doubles
 * within the math helper's default tolerance, and the element lists in order. GetHashCode uses
 * only Identifier, which Equals compares exactly, so equal settings always share a hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;

namespace BusinessSetupHistory.V1_0R37.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers start null; Equals treats two null lists as equal and a null list
        /// as unequal to a non-null one.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;
        public TxMatrixSparsityType TxMatrixSparsity;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            return Identifier.Equals(other.Identifier) &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier.Equals(other.ConnectorIdentifier) &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == null ? other.Pulsers == null : other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)) &&
                   (Receivers == null ? other.Receivers == null : other.Receivers != null && Receivers.SequenceEqual(other.Receivers)) &&
                   TFMEnvelopeEnabled.Equals(other.TFMEnvelopeEnabled) &&
                   TxMatrixSparsity.Equals(other.TxMatrixSparsity);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // An exact type check, so an instance of a derived class never equals a base instance
            // through this override.
            if (obj.GetType() != GetType()) { return false; }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
