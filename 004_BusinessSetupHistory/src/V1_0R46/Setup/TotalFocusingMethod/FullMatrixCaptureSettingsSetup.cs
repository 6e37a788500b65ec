/*
 * Holds one full matrix capture configuration: identifier, filter, gain, connector, pulse
 * settings, pulser and receiver element lists, and mode enums. The typed Equals compares the
 * integers and enums exactly and the gain and pulse doubles with the default tolerance. It
 * compares the element lists in order and the filter through its own Equals. The object override
 * adds a strict runtime type check, and the hash is the identifier alone.
 */
namespace BusinessSetupHistory.V1_0R46.Setup.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R46.Setup.Enums;

    /// <summary>
    /// Represent the settings used to perform Full Matrix Capture
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        /// <summary>
        /// Filter starts non-null because Equals calls Filter.Equals directly, and a null here
        /// would throw.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers have no initializer. Equals counts two null lists as equal and a
        /// null list as unequal to a set one.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;
        public MatrixCaptureType MatrixCaptureType;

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

            // An element list passes when both sides are the same reference, which includes both
            // null. It also passes when both are set with the same contents in the same order. For
            // example, [1,2,3] against [3,2,1] fails.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   ((Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))) && ((Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))) &&
                   FmcMode == other.FmcMode && TxMatrixSparsity == other.TxMatrixSparsity &&
                   Filter.Equals(other.Filter) && MatrixCaptureType == other.MatrixCaptureType;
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

            // Instances of a derived class never equal a base instance through this override.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equals requires matching identifiers, so equal instances always share this hash.
            // Identifier 7 hashes to 7.
            return Identifier;
        }
    }
}
