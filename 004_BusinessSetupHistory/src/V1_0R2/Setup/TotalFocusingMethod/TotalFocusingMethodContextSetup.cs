using BaseUtil.Net.Math;
using System;

namespace BusinessSetupHistory.V1_0R2.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Plan parallèle pour une image du contrôle TOTALFOCUSING.
    /// </summary>
    public class TotalFocusingMethodContextSetup : IEquatable<TotalFocusingMethodContextSetup>
    {
        /// <summary>
        /// Identifiant du plan.
        /// </summary>
        public int Identifier;
        
        /// <summary>
        /// Déport en x depuis la source du repère du scan [mm].
        /// </summary>
        public double ScanOffset;
        
        /// <summary>
        /// Déport en x depuis la source du repère de l'index. La valeur est positive.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Minimum de la profondeur couverte par le contexte [mm].
        /// </summary>
        public double DepthOffsetIntervalMin;

        /// <summary>
        /// Maximum de la profondeur couverte par le contexte [mm].
        /// </summary>
        public double DepthOffsetIntervalMax;
        
        /// <summary>
        /// Décalage de gain appliqué à l'image [dB].
        /// </summary>
        public double GainOffset;

        /// <inheritdoc />
        public bool Equals(TotalFocusingMethodContextSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Identifier compares exactly. The five doubles use Comparison's default tolerance.
            return Identifier == other.Identifier && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                                                  && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                                                  && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMin, other.DepthOffsetIntervalMin)
                                                  && Comparison.AreApproximatelyEqual(DepthOffsetIntervalMax, other.DepthOffsetIntervalMax)
                                                  && Comparison.AreApproximatelyEqual(GainOffset, other.GainOffset);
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

            return Equals((TotalFocusingMethodContextSetup) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            // Only Identifier is hashed, since Equals compares the doubles within a tolerance.
            return Identifier.GetHashCode();
        }

        public TotalFocusingMethodContextSetup Clone()
        {
            // A shallow copy is a full copy here because every field is an int or a double.
            return MemberwiseClone() as TotalFocusingMethodContextSetup;
        }
    }
}
