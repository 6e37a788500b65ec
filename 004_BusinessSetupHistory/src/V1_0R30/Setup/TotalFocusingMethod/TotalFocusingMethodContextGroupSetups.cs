/*
 * Describes one group of total focusing contexts: identifier, index offset, per-context setups,
 * computation zone, a full matrix capture settings identifier, element lists, wave types, gains,
 * sound velocities and scatterer options. Equals checks the fields in one chain and compares
 * ReferenceGain only when both sides have one. For lists it uses two helpers: AreSameSequences for
 * a null-aware ordered comparison and AreSameVelocities for a lenient match by wave type. Clone
 * gives a copy whose lists and nested setups can change without touching the original, except that
 * it shares the SoundVelocitySetup objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R30.Setup.Enums;

namespace BusinessSetupHistory.V1_0R30.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region Public Fields

        public int Identifier;

        /// <summary>
        /// [m]
        /// </summary>
        public double IndexOffset;
        
        /// <summary>
        /// ContextSetups, Pulsers, Receivers and both wave type lists have no initial value. Equals
        /// matches each of them when null on both sides.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        /// <summary>
        /// Equals compares only this number. The settings object it may refer to is not consulted.
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        public List<int> Pulsers;

        public List<int> Receivers;

        public RectificationType RectificationType;

        public List<WaveType> WaveTypesInTransmission;

        public List<WaveType> WaveTypesInReception;

        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// This value is meaningful only when HasAReferenceGain is true, and Equals ignores it
        /// otherwise.
        /// </summary>
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        
        /// <summary>
        /// Normal Beam Angle [°] - Only used with inspectionTechnique in Creeping wave or Rayleigh 
        /// </summary>
        public double ScattererAngle;
        
        /// <summary>
        /// Directional scatterer - Only used with inspectionTechnique in scatterer B scan or Creeping wave or Rayleigh
        /// </summary>
        public bool IsScattererDirectional;

        public bool TCGAIMEnabled;

        #endregion Public Fields

        #region Public Methods

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
            {
                return false;
            }
            
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // TOLERANCE applies only to ReferenceGain below. IndexOffset, Gain, SoftGain and
            // ScattererAngle use the Comparison helper's default margin instead.
            const double TOLERANCE = 1e-14;
            // Every list here compares in order.
            var equals = Identifier == other.Identifier
                         && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                         && AreSameSequences(ContextSetups, other.ContextSetups)
                         && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                         && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                         && AreSameSequences(Pulsers, other.Pulsers)
                         && AreSameSequences(Receivers, other.Receivers)
                         && RectificationType == other.RectificationType
                         && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                         && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                         && InspectionTechnique == other.InspectionTechnique
                         && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                         && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                         && HasAReferenceGain == other.HasAReferenceGain
                         && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                         && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                         && IsScattererDirectional == other.IsScattererDirectional
                         && TCGAIMEnabled == other.TCGAIMEnabled;

            // HasAReferenceGain already had to match above, so this block runs only when both
            // flags are true. With both flags false, ReferenceGain values 3.0 and 7.0 still count
            // as equal. Because of &=, a false result stays false.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, TOLERANCE);
            }

            return equals;
        }

        /// <summary>
        /// Returns true when both sequences are null and false when only one is. Otherwise it
        /// compares element by element in order through the elements' default equality, which uses
        /// IEquatable&lt;T&gt;.Equals where the type provides it.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Treats a null or empty list on either side as a match, so any velocities equal an empty
        /// list. Otherwise each velocity in list1 is compared with the first velocity in list2 of
        /// the same wave type. A wave type missing from list2 is skipped, and entries found only in
        /// list2 are never examined.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Example: list1 holds type A at 1480, and list2 holds type A at 1480 followed by
                // type A at 1500. Only the first A in list2 is found, so the result is true.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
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
            // An object of a derived type is rejected here even when every field matches.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }
        
        public override int GetHashCode()
        {
            // Equals requires the same Identifier, so hashing it alone keeps equal groups on one
            // hash code. Cloning with a new identifier gives the copy a different hash.
            return Identifier;
        }

        /// <summary>
        /// Passing identifier replaces Identifier on the copy, and null keeps the original value.
        /// The source is never modified. Null reference fields stay null in the copy, because
        /// MemberwiseClone copied the null and each deep-copy block below is skipped.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // Shallow copy
            var cloned = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if(identifier != null) 
                cloned.Identifier = identifier.Value;

            // Deep copy
            if (ContextSetups != null)
            {
                // Each context setup is cloned one by one, so editing the copy's contexts leaves
                // the original's untouched. A shared list would let edits leak between the two.
                cloned.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    var clonedContextSetup = contextSetup.Clone();
                    cloned.ContextSetups.Add(clonedContextSetup);
                }
            }

            if (ComputationZoneSetup != null)
            {
                // Replaces the shared reference left by MemberwiseClone with an independent copy
                // of the zone.
                cloned.ComputationZoneSetup = ComputationZoneSetup.Clone();
            }

            if (Pulsers != null)
            {
                // The list constructor copies the values, so the copy's Pulsers, and likewise the
                // Receivers and wave type lists below, are separate lists.
                cloned.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                cloned.Receivers = new List<int>(Receivers);
            }
            
            if (WaveTypesInTransmission != null)
            {
                cloned.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }
            
            if (WaveTypesInReception != null)
            {
                cloned.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }
            
            if (SoundVelocities != null)
            {
                // Only the list is new. The SoundVelocitySetup elements remain the same objects in
                // both instances, so changing a velocity's fields shows in both.
                cloned.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return cloned;
        }

        #endregion Public Methods
    }
}
