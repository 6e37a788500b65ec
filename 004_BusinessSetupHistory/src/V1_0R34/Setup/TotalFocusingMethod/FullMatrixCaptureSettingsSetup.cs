/*
 * Describes one full matrix capture: its identifier, analog gain, connector, pulse width and
 * frequency, pulser and receiver index lists, an envelope flag, and the transmit matrix sparsity.
 * Equals compares the integers, the enums and the flag exactly and the three doubles within the
 * default tolerance. It compares the lists in order, with null handling. The hash is the
 * Identifier alone, so settings that Equals accepts always share a hash.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R34.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R34.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
    {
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
        /// <summary>
        /// Receivers follows the same null rules as Pulsers.
        /// </summary>
        public List<int> Receivers;
        public bool TFMEnvelopeEnabled;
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

            // For each list, the first test is a reference check, which is true for the same
            // instance or for two nulls. Otherwise both lists must be non-null with equal elements
            // in the same order. For example, [1, 2] vs [2, 1] is unequal.
            return Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                TFMEnvelopeEnabled == other.TFMEnvelopeEnabled &&
                TxMatrixSparsity == other.TxMatrixSparsity;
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

            // Requiring an exact type match keeps a derived instance from equaling a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
