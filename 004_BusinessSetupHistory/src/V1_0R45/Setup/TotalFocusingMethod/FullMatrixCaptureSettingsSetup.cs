using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R45.Setup.Enums;

namespace BusinessSetupHistory.V1_0R45.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Full matrix capture acquisition settings: gain, pulse, active channels, firing mode,
    /// sparsity and filter.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// System-wide unique FMC configuration
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Default value to set the gain in hardware. It is relative though, since you can then adjust the gain via a digital gain.
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// System-wide unique connector to generate the FMC sequence
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Transmission pulse duration.
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Periodicity of the transmitted pulse generation.
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Active transmitting channels in the case of FMC (i.e. channel to fire during the FMC sequence when using FMC)
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Active receiving channels in the case of FMC (i.e. channel to acquire during the FMC sequence when using FMC)
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Should the output signal be smoothed using the envelope
        /// </summary>
        public bool IsEnvelopeEnabled;

        /// <summary>
        /// How many channels can be transmitted at the same time
        /// </summary>
        public FmcMode FmcMode;

        /// <summary>
        /// Type of sparse matrix
        /// </summary>
        public TxMatrixSparsityType TxMatrixSparsity;

        /// <summary>
        /// Filtering parameters
        /// </summary>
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

            // Pulsers and Receivers compare in order, so the same channels listed in another order
            // make the settings unequal. The two lists have no initial value: two null lists
            // match, and a null list differs from a set one. A null Filter on this side throws
            // NullReferenceException. Gain, pulse width and frequency use the default
            // tolerance.
            return this.Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(this.AnalogGain, other.AnalogGain)
                   && this.ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(this.PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(this.PulserFrequency, other.PulserFrequency)
                   && (this.Pulsers == other.Pulsers || (this.Pulsers != null && other.Pulsers != null && this.Pulsers.SequenceEqual(other.Pulsers)))
                   && (this.Receivers == other.Receivers || (this.Receivers != null && other.Receivers != null && this.Receivers.SequenceEqual(other.Receivers)))
                   && this.FmcMode == other.FmcMode
                   && this.TxMatrixSparsity == other.TxMatrixSparsity
                   && this.Filter.Equals(other.Filter)
                   && this.IsEnvelopeEnabled == other.IsEnvelopeEnabled;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived class never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Equals requires equal identifiers, so equal settings always share this hash, whatever
        /// the approximate numeric fields hold.
        /// </summary>
        public override int GetHashCode()
        {
            // This number is intended to be unique.
            return this.Identifier;
        }
    }
}
