using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod
{
    [Serializable]
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        //Connector Identifier - from the data model point of view is the "PortIdentifier".
        public int Identifier;
        public double AnalogGain;
        public uint ConnectorIdentifier;
        public double PulseWidth;
        public double PulserFrequency;

        /// <summary>
        /// The list of pulsers used for the full matrix capture, designed as element identifiers (range 1..128).
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// The list of receivers used for the full matrix capture, designated as element identifiers (range 1..128).
        /// </summary>
        public List<int> Receivers;

        public bool TFMEnvelopeEnabled;

        /// <inheritdoc />
        public bool Equals(FullMatrixCaptureSettingsSetup other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Pulsers and Receivers are compared in stored order and must be set on both sides,
            // since they have no initializer. Gain, pulse width and frequency use the overload
            // without an explicit tolerance.
            return
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain) &&
                ConnectorIdentifier == other.ConnectorIdentifier &&
                Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth) &&
                Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency) &&
                (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers))) &&
                (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers))) &&
                TFMEnvelopeEnabled == other.TFMEnvelopeEnabled;
        }

        /// <inheritdoc />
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
            // The exact runtime type must match, so a derived instance never equals a base
            // instance.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Equal setups always share Identifier, so this hash agrees with Equals. Setups that
            // differ only in other fields collide.
            return Identifier;
        }
    }
}
