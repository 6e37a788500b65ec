using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Paramètre d'acquisition.
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Identifiant du paramètre d'acquisition.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gain du signal [dB].
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// Identifiant du connecteur.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Largeur de l'impulsion [ns].
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Fréquence de l'impulsion [Hz].
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Listes d'identifiants des pulsers.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Listes d'identifiants des receivers.
        /// </summary>
        public List<int> Receivers;

        /// <inheritdoc />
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

            // Pulsers and Receivers match when both are null, differ when only one is null, and
            // otherwise their order counts. Gain, width and frequency use Comparison's default tolerance.
            // The two identifiers compare exactly.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                && ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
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
            // An exact runtime type match is required, so a derived type never equals this one
            // through the object overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal objects always share this hash.
            return Identifier;
        }
    }
}
