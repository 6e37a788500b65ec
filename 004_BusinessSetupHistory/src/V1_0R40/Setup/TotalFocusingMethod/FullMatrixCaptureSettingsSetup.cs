/*
 * Holds the acquisition settings for one full-matrix-capture configuration: gain, connector, pulse
 * parameters, pulser and receiver lists, capture mode, sparsity and a filter. Equals(object)
 * checks the exact runtime type and then calls the typed Equals. That method compares integers and
 * enums exactly, doubles with AreApproximatelyEqual's default tolerance, the lists element by
 * element, and the filter through its own Equals. GetHashCode returns only Identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;


namespace BusinessSetupHistory.V1_0R40.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public Int32 Identifier;

        public double AnalogGain;

        public UInt32 ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;

        /// <summary>
        /// Both lists start null. Equals counts two null lists as equal and a null list as unequal
        /// to a set one.
        /// </summary>
        public List<Int32> Pulsers;
        public List<Int32> Receivers;

        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;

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

            // Pulsers and Receivers are order-sensitive, so [1, 2] and [2, 1] are unequal. The
            // hash stays consistent with this method because Identifier is compared exactly here.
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

            // Through this overload, an instance of a derived type is never equal to a base-type
            // instance, even when every field value is the same.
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

        /// <summary>
        /// Starts as a new FilterSetup so the Filter.Equals call in Equals has an object to be
        /// called on.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
    }
}
