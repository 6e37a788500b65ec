using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Acquisition settings for one connector. Context groups point to an instance through
    /// FullMatrixCaptureSettingsIdentifier.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifier of the settings
        /// </summary>
        public Int32 Identifier;

        /// <summary>
        /// Analog gain of the acquisition channel
        /// </summary>
        public Double AnalogGain;

        /// <summary>
        /// Identifier of the connector using this setting.
        /// </summary>
        public UInt32 ConnectorIdentifier;

        /// <summary>
        /// Width of the pulse
        /// </summary>
        public Double PulseWidth;

        /// <summary>
        /// Frequency of the pulse in Hz.
        /// </summary>
        public Double PulserFrequency;

        /// <summary>
        /// List of pulsers of the acquisition channel
        /// </summary>
        public List<Int32> Pulsers;

        /// <summary>
        /// List of receivers of the acquisition channel
        /// </summary>
        public List<Int32> Receivers;

        /// <summary>
        /// Gets or sets the TFM or envelope output mode.
        /// </summary>
        public Boolean TFMEnvelopeEnabled;

        /// <summary>
        /// Gets or sets the transmission elements sparsity mode.
        /// </summary>
        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Get or sets the filter setup for the current capture.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Pulsers and Receivers have no initializer; two null lists match, and a null list
            // differs from a set one. Their element order matters. Filter.Equals is called
            // on this instance's Filter, so it must be non-null. Doubles use the Comparison
            // default tolerance.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                   && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled
                   && TxMatrixSparsity == other.TxMatrixSparsity
                   && Filter.Equals(other.Filter);
        }

        public override Boolean Equals(Object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The runtime types must match exactly, so a derived-type instance is never equal
            // here.
            if (obj.GetType() != this.GetType())
                return false;

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Service hash function.
        /// </summary>
        /// <returns>A hash code for the current object that is suited for indexing.</returns>
        public override int GetHashCode()
        {
            // The hash is the Identifier alone. Equal settings share an Identifier and so hash
            // alike, while settings differing only in other fields collide.
            return Identifier;
        }
    }
}
