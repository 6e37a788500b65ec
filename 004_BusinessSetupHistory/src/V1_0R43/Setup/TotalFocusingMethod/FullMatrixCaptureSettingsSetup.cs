/*
 * Holds the settings of one full matrix capture and compares two instances by value: gains, pulse
 * width and frequency, pulser and receiver lists, a filter, an envelope flag and mode values.
 * Integers, flags and enums must match exactly, the three doubles go through
 * Comparison.AreApproximatelyEqual without an explicit tolerance, and the lists are compared
 * element by element in order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;

        /// <summary>
        /// Pulsers and Receivers have no initializer and start null. Equals treats two null lists
        /// as equal, and a null list against a non-null one as unequal.
        /// </summary>
        public List<int> Pulsers;

        public List<int> Receivers;

        public bool IsEnvelopeEnabled;

        /// <summary>
        /// Starts as a new FilterSetup. Equals calls Filter.Equals on it directly, so it must stay
        /// non-null on this side.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        public FmcMode FmcMode;

        public TxMatrixSparsityType TxMatrixSparsity;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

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
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The exact type check rejects subclasses, so a derived instance never equals this one
            // even when its fields match.
            if (obj.GetType() != GetType())
                return false;

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        /// <summary>
        /// Identifier is compared exactly, so equal objects always share this hash.
        /// </summary>
        public override int GetHashCode() => Identifier;
    }
}
