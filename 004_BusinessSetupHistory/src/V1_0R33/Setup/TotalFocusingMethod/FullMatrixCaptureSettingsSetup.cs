/*
 * Holds one full matrix capture setting: identifier, gain, connector, pulse width and frequency,
 * the pulser and receiver element lists, an envelope flag and a sparsity type. Equals compares the
 * three doubles approximately and everything else exactly. The hash uses only Identifier, which
 * Equals compares exactly, so equal settings share a hash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Enums;

namespace BusinessSetupHistory.V1_0R33.Setup.TotalFocusingMethod
{
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        public int Identifier;

        public double AnalogGain;

        public uint ConnectorIdentifier;

        public double PulseWidth;

        public double PulserFrequency;

        /// <summary>
        /// There is no initializer, so Pulsers and Receivers start as null. Equals counts two null
        /// lists as equal and a null list as unequal to a set one.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Compared the same way as Pulsers: either the same reference, or equal element by element
        /// in order.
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

            // The reference test covers two null lists and the same list object. Otherwise both
            // lists must be set and hold the same ints in the same order, so [1,2] and [2,1]
            // differ.
            return (Identifier == other.Identifier && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) && ConnectorIdentifier == other.ConnectorIdentifier && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) && TFMEnvelopeEnabled == other.TFMEnvelopeEnabled && TxMatrixSparsity == other.TxMatrixSparsity);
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

            // Requires an exact type match, so an instance of a derived type never equals this one
            // through the object overload.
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
