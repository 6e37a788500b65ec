/*
 * Holds the acquisition parameters for one full-matrix capture: gain, pulse width and frequency,
 * connector, element lists, mode, sparsity, filter and capture type. Two settings are equal only
 * when all of these agree. Integer, enum and connector fields compare exactly, the three doubles
 * within the library's default tolerance, and the filter through its own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R47.Setup.Enums;

namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Acquisition settings for one full-matrix capture. Pulsers and Receivers start null; two null
    /// lists compare equal.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifier is compared exactly and also serves as the hash code. Two settings with the
        /// same Identifier but other differences share a bucket yet stay unequal.
        /// </summary>
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        public List<Int32> Pulsers;
        public List<Int32> Receivers;
        public FmcMode FmcMode;
        public TxMatrixSparsityType TxMatrixSparsity;
        public FilterSetup Filter = new FilterSetup();
        public MatrixCaptureType MatrixCaptureType;

        #region IEquatable

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Pulsers and Receivers must match element by element in order; two null lists match.
            // Filter starts non-null, but a null Filter on this
            // side would throw.
            var isEqual = Identifier == other.Identifier &&
                          Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                          ConnectorIdentifier == other.ConnectorIdentifier &&
                          Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                          Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                          (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                          (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                          FmcMode == other.FmcMode &&
                          TxMatrixSparsity == other.TxMatrixSparsity &&
                          Filter.Equals(other.Filter) &&
                          MatrixCaptureType == other.MatrixCaptureType;
            return isEqual;
        }

        #region Equality

        /// <summary>
        /// The exact runtime type is required, so an instance of a derived type never equals a base
        /// instance, even when every field matches.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }
            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            // Equals compares Identifier exactly, so equal settings always hash the same; for
            // example, Identifier 3 hashes to 3.
            return Identifier;
        }
        #endregion
        #endregion
    }
}
