/*
 * Holds the acquisition settings of one full matrix capture: gain, connector, pulse width and
 * frequency, pulser and receiver element lists, mode, sparsity, filter and capture type. It
 * compares two records field by field. Equals(object) rejects null and any other runtime type
 * before casting to the typed Equals. GetHashCode uses only Identifier, which equality compares
 * exactly, so equal records always share a hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        /// <summary>
        /// Pulsers and Receivers have no initializer and start null until assigned; the null checks
        /// in Equals allow for that.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;
        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;
        /// <summary>
        /// Filter starts non-null, so Equals can call Filter.Equals without a null check unless a
        /// caller sets Filter to null.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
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

            // The doubles here use the comparison's default tolerance, not the 1e-14 passed in the
            // other records. Pulsers and Receivers are compared element by element in order, so
            // the same elements in another order are unequal. Two null lists match.
            // Filter must be non-null.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                   FmcMode == other.FmcMode && TxMatrixSparsity == other.TxMatrixSparsity &&
                   Filter.Equals(other.Filter) && MatrixCaptureType == other.MatrixCaptureType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived type never equals a base
            // instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Records that differ only in other fields share this hash, which is valid but puts
            // them in the same bucket.
            return Identifier;
        }
    }
}
