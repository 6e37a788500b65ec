using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One stored set of acquisition settings. Context groups refer to it through
    /// FullMatrixCaptureSettingsIdentifier, which matches Identifier here.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifier of the full matrix capture settings backup.
        /// </summary>
        public int Identifier;
        
        /// <summary>
        /// Gets the amplification in the analog stage of the scope. In decibels.
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// Gets the connector identifier.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Gets the pulser pulse width. In nanoseconds.
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Gets the pulser frequency. In hertz.
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Gets the filter.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Gets the pulsers used for full matrix capture.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Gets the receivers used for full matrix capture.
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Gets the full matrix mode.
        /// </summary>
        public FmcMode FmcMode;

        /// <summary>
        /// Gets the TX matrix sparsity.
        /// </summary>
        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Gets the type of the matrix capture.
        /// </summary>
        public MatrixCaptureType MatrixCaptureType;

        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Pulsers and Receivers go through SequenceEqual. Order matters; two null lists are
            // equal, and a null list never equals a non-null one. Filter.Equals is called on this instance,
            // so Filter must not be null. The three doubles use the call's default tolerance.
            return Identifier == other.Identifier &&
                   Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                   ConnectorIdentifier == other.ConnectorIdentifier &&
                   Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                   Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                   (ReferenceEquals(Pulsers, other.Pulsers) ||
                    (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                   (ReferenceEquals(Receivers, other.Receivers) ||
                    (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                   FmcMode == other.FmcMode &&
                   TxMatrixSparsity == other.TxMatrixSparsity &&
                   Filter.Equals(other.Filter) &&
                   MatrixCaptureType == other.MatrixCaptureType;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means a derived-type instance never equals this one through
            // object.Equals.
            if (obj.GetType() != GetType()) return false;
            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equal setups share Identifier, so hashing on Identifier alone stays consistent with
            // Equals.
            return Identifier;
        }
    }
}
