using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup de la captura de toeal focusing method
    /// </summary>
    public class FullMatrixCaptureSettingsSetup : System.IEquatable<FullMatrixCaptureSettingsSetup>
    {
        /// <summary>
        /// Full matrix setup identifier.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Analong gain 
        /// </summary>
        public double AnalogGain;

        /// <summary>
        /// connector identifier
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// pulse width
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// pusler frequency
        /// </summary>
        public double PulserFrequency;

        /// <summary>
        /// Lista de pulsers
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Lista de Receivers
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="other">Otro objeto.</param>
        /// <returns> true si es igual.</returns>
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
            // Pulsers and Receivers are compared in order; two null lists match, and a null list
            // differs from a set one. Identifier and ConnectorIdentifier match
            // exactly; gain, pulse width and frequency use the math helper's default tolerance.
            return Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(AnalogGain, other.AnalogGain)
                && ConnectorIdentifier == other.ConnectorIdentifier
                && Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)
                && Comparison.AreApproximatelyEqual(PulserFrequency, other.PulserFrequency)
                && (Pulsers == other.Pulsers || (Pulsers != null && other.Pulsers != null && Pulsers.SequenceEqual(other.Pulsers)))
                && (Receivers == other.Receivers || (Receivers != null && other.Receivers != null && Receivers.SequenceEqual(other.Receivers)));
        }

        /// <summary>
        /// Determina si el objeto this es igual a other.
        /// </summary>
        /// <param name="obj">Otro objeto.</param>
        /// <returns> true si es igual.</returns>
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
            // Exact type check, so a derived instance never equals an instance of this type.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((FullMatrixCaptureSettingsSetup)obj);

        }

        /// <summary>
        /// Obtiene el hascode del objeto.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            // Equals requires the same Identifier, so equal objects always get the same hash.
            return Identifier;
        }
    }
}
