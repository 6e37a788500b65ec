/*
 * Holds the settings of one full matrix capture: identifier, analog gain, connector identifier,
 * pulse width, pulser frequency, pulser and receiver lists, filter, mode and transmit sparsity.
 * Two settings are equal when all of these match, with the doubles compared through Comparison's
 * default tolerance. The hash code is Identifier alone, which stays consistent because Equals
 * requires equal identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;

namespace BusinessSetupHistory.V1_0R41.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;

        /// <summary>
        /// Pulsers and Receivers start null, and Equals accepts null on both sides.
        /// </summary>
        public List<int> Pulsers;

        public List<int> Receivers;

        /// <summary>
        /// Starts as a new FilterSetup because Equals calls Filter.Equals directly, and a null
        /// Filter on this side would throw there.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        public FmcMode FmcMode;

        public TxMatrixSparsityType TxMatrixSparsity;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Pulsers and Receivers match when both are null, and differ when only one is null.
            // Otherwise order counts, so [1, 2] differs from [2, 1].
            return Identifier == other.Identifier 
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                   && FmcMode == other.FmcMode
                   && TxMatrixSparsity == other.TxMatrixSparsity
                   && Filter.Equals(other.Filter);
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

            // This is an exact type check, so an instance of a derived type never equals a base
            // instance even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
