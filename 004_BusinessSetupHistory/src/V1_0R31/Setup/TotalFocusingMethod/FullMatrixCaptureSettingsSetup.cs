/*
 * Holds the capture settings of one full matrix capture configuration and defines value equality
 * over them. Gains, pulse width and pulser frequency compare within the AreApproximatelyEqual
 * tolerance. Identifiers, flags and the sparsity enum compare exactly, and the pulser and receiver
 * lists compare element by element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R31.Setup.Enums;

namespace BusinessSetupHistory.V1_0R31.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Compared exactly in Equals and returned as the hash code.
        /// </summary>
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;
        public List<int> Pulsers;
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

            // Pulsers and Receivers compare in element order; two null lists match, and a null list
            // differs from a set one.
            return Identifier == other.Identifier && 
                   AnalogGain.AreApproximatelyEqual(other.AnalogGain) && 
                   ConnectorIdentifier == other.ConnectorIdentifier && 
                   PulseWidth.AreApproximatelyEqual(other.PulseWidth) && 
                   PulserFrequency.AreApproximatelyEqual(other.PulserFrequency) && 
                   (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) && 
                   (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) && 
                   TFMEnvelopeEnabled == other.TFMEnvelopeEnabled &&
                   TxMatrixSparsity == other.TxMatrixSparsity;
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

            // Requiring the exact runtime type means a derived instance never equals a base one,
            // and it guarantees that the cast below succeeds.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((FullMatrixCaptureSettingsSetup)obj);
        }

        /// <summary>
        /// Identifier must match for Equals to succeed, so equal settings always hash alike.
        /// Settings that differ only in other fields share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
