/*
 * Describes a group of total focusing method contexts with its capture settings identifier, pulser
 * and receiver lists, wave types, rectification, inspection technique, gains, sound velocities and
 * scatterer settings. Equals checks most fields directly, sends the lists through AreSameSequences
 * and the velocities through AreSameVelocities, and compares ReferenceGain only when both sides
 * have one. Clone makes a memberwise copy and can give it a new identifier. It then replaces the
 * nested zone, the context list and each other non-null list with new instances, so adding to or
 * removing from a clone's list leaves the source's list unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R26.Setup.Enums;

namespace BusinessSetupHistory.V1_0R26.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        /// <summary>
        /// None of the list fields has an initializer, so each may be null, and both Equals and
        /// Clone check for that.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public List<int> Pulsers;
        public List<int> Receivers;
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

        #region Equality members
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The comparison is order-sensitive, and ContextSetups, Pulsers, Receivers and both
            // wave type lists also match when null on both sides.
            var equals = Identifier == other.Identifier &&
                         Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                         AreSameSequences(ContextSetups, other.ContextSetups) &&
                         Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                         Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                         AreSameSequences(Pulsers, other.Pulsers) &&
                         AreSameSequences(Receivers, other.Receivers) &&
                         RectificationType == other.RectificationType &&
                         AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                         AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                         InspectionTechnique == other.InspectionTechnique &&
                         Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                         Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                         HasAReferenceGain == other.HasAReferenceGain &&
                         AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                         Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                         IsScattererDirectional == other.IsScattererDirectional;

            // HasAReferenceGain already had to match above, so this runs only when both flags are
            // true. When both are false, differing ReferenceGain values such as 3 and 7 still
            // compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals = equals && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return equals;
        }

        /// <summary>
        /// A null on one side gives false, so a null list and an empty list differ. Otherwise
        /// SequenceEqual compares in order with each element's Equals, so [1, 2] and [2, 1] differ.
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
        /// Returns true when either list is null or empty. Otherwise each velocity in list1 is
        /// paired with the first entry of list2 that has the same WaveType, and only a found entry
        /// that differs makes the result false. For example, list1 holding only wave type A and
        /// list2 holding only wave type B compare equal, because no pair shares a wave type.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                // Entries in list2 whose wave type has no match in list1 are never examined, and
                // later duplicates of a wave type in list2 are skipped.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                    return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // Requires the exact runtime type, so a derived instance never equals a base one and
            // the cast below cannot fail.
            if (obj.GetType() != this.GetType())
                return false;
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }
        
        public override int GetHashCode()
        {
            // Equals requires matching Identifier values, so equal instances always get equal hash
            // codes even though other fields compare within a tolerance.
            return Identifier;
        }
        #endregion

        #region Cloning members
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field, including list references, so the steps below
            // replace each non-null list. A field that is not replaced, such as
            // InspectionTechnique, keeps the same value or reference as the source.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Without an argument the clone keeps the source's Identifier, while Clone(5) gives it
            // 5.
            if (identifier.HasValue)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                // Each context is copied through its own Clone, so editing a cloned context does
                // not change the source's.
                foreach (var contextSetup in ContextSetups)
                {
                    var cloneContext = contextSetup.Clone();
                    clone.ContextSetups.Add(cloneContext);
                }
            }

            if (ComputationZoneSetup != null)
                clone.ComputationZoneSetup = ComputationZoneSetup.Clone();

            if (Pulsers != null)
                clone.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                clone.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            
            // The new list holds the same elements as the source list, so the velocity entries
            // themselves are shared between the source and the clone.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return clone;
        }
        #endregion
    }
}
