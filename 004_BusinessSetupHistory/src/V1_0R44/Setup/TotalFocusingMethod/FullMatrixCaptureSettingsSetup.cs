/*
 * Holds full-matrix-capture acquisition settings with a connector identifier: gain, pulse
 * parameters, pulser and receiver lists, mode, sparsity and filter. It compares these settings by
 * value. The three doubles go to Comparison.AreApproximatelyEqual without a tolerance argument, so
 * its default applies. GetHashCode returns Identifier alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Neither list has a default, so either may stay null; Equals allows that.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public bool IsEnvelopeEnabled;
        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;
        public FilterSetup Filter = new FilterSetup();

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

            // Pulsers and Receivers match when both are null, differ when only one is null, and
            // element order matters. Filter must be non-null here.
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
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The runtime types must match exactly, so a derived instance never equals a base one,
            // even with identical fields.
            return obj.GetType() == GetType() && Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Settings that are equal share an Identifier, so they share this hash; the
            // approximately compared doubles stay out of it.
            return Identifier;
        }
    }
}
