/*
 * Holds the acquisition settings for one full matrix capture: identifier, analog gain, connector,
 * pulse width and frequency, pulser and receiver element lists, an envelope flag and the transmit
 * sparsity. Equals matches the integers, flags and enum exactly and the three doubles with the
 * Comparison helper's default margin. It compares the element lists in order. Equals(object)
 * accepts only an object of exactly this runtime type.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
    {
        #region Public Fields

        public int Identifier;
        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;
        
        /// <summary>
        /// Pulsers and Receivers start null. Equals counts two null lists as equal and a null list
        /// as unequal to a set one.
        /// </summary>
        public List<int> Pulsers;

        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;

        public TxMatrixSparsityType TxMatrixSparsity;

        #endregion Public Fields

        #region Public Methods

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

            // Pulsers {1, 2} and {2, 1} are unequal because SequenceEqual checks order. The
            // reference test comes first, so two null lists pass without ever reaching
            // SequenceEqual.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                   && ConnectorIdentifier == other.ConnectorIdentifier
                   && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                   && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                   && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                   && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)))
                   && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled
                   && TxMatrixSparsity == other.TxMatrixSparsity;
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
            // Requires the exact runtime type, so through this overload an instance of a subclass
            // never equals an instance of this class.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Equal objects always share Identifier because Equals requires it, so the identifier
            // alone gives a consistent hash code.
            return Identifier;
        }

        #endregion Public Methods
    }
}
