/*
 * Holds one full matrix capture configuration: its identifier, analog gain, connector, pulse width
 * and frequency, pulser and receiver element lists, an envelope flag and a sparsity type. Equality
 * checks every field, with the doubles matched within the library's default tolerance and the
 * element lists matched in order. The hash is the identifier alone, which always agrees between
 * equal instances because the identifier is compared exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;

namespace BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifier in the lists used by SetupReferential in GroupSetups
        /// </summary>
        public int Identifier;

        public double AnalogGain;

        public UInt32 ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;

        /// <summary>
        /// Identifiers of the pulsers elements - ConnectorIdentifier describes the actual transducer
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Identifiers of the receivers elements - ConnectorIdentifier describes the actual transducer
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
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the same runtime type, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        public override int GetHashCode()
        {
            // Setups that share an identifier but differ in other fields collide here.
            // Equals(object) then tells them apart.
            return Identifier;
        }
    }
}
