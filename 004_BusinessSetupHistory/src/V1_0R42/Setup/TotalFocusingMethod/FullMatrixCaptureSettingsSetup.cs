/*
 * Holds one full-matrix-capture acquisition setting: identifier, analog gain, filter, connector,
 * pulse width and frequency, pulser and receiver element lists, envelope flag, capture mode and
 * transmit sparsity. Equality matches the discrete fields exactly, the three doubles at the
 * helper's default tolerance, and the filter through FilterSetup.Equals. The hash is Identifier
 * alone, which equal settings always share.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R42.Setup.Enums;

namespace BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod
{
    /// <summary>
    /// isOk: 2021-08-13.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public FilterSetup Filter = new FilterSetup();
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool IsEnvelopeEnabled;
        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Pulsers and Receivers have no initializer; two null lists match, and a null list
        /// differs from a set one. They compare in list order. Filter must
        /// be non-null on this side.
        /// </summary>
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;

            // The && chain short-circuits, so the scalar checks run first. A mismatched identifier
            // or gain returns before any element list is walked.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) 
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                   && FmcMode == other.FmcMode
                   && TxMatrixSparsity == other.TxMatrixSparsity
                   && Filter.Equals(other.Filter)
                   && IsEnvelopeEnabled == other.IsEnvelopeEnabled;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;

            // The exact runtime type check keeps a derived-class instance from being equal to a
            // base instance through this overload.
            if (obj.GetType() != GetType()) return false;

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Because Identifier is compared exactly in Equals, using it directly as the hash
            // keeps equal settings in the same bucket.
            return Identifier;
        }
    }
}
