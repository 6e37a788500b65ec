/*
 * Describes one total focusing method context group: its offsets, contexts, computation zone,
 * capture settings identifier, pulser and receiver lists, wave types, gains, sound velocities and
 * scatterer settings. Equals compares these field by field, using helper methods for null-aware
 * lists and a looser rule for sound velocities, and checks ReferenceGain only when both groups
 * declare one. Clone builds a copy whose lists and nested setups can be edited without touching
 * the original, except that sound velocity entries stay shared. GetHashCode returns Identifier,
 * which Equals matches exactly, so equal groups share a hash code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R8.Setup.Enums;

namespace BusinessSetupHistory.V1_0R8.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        public double ScanOffset;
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
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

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

            // Every list except SoundVelocities matches when both are null or both hold equal
            // sequences. List order matters.
            var result = Identifier == other.Identifier &&
                         Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                         Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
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
                         HasAReferenceGain == other.HasAReferenceGain &&
                         AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                         Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                         IsScattererDirectional == other.IsScattererDirectional;

            // If the HasAReferenceGain flags differ, result is already false. If both flags are
            // false, differing ReferenceGain values are ignored, so 3.0 and 7.5 still match.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return result;
        }

        /// <summary>
        /// A null sequence equals only another null. Two non-null sequences must hold equal items
        /// in the same order under the default equality comparer.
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
        /// Compares only the wave types present in both lists. It returns true at once when either
        /// list is null or empty, so an empty list matches any other. For each entry in list1 it
        /// takes the first entry in list2 with the same WaveType. If there is none, the entry is
        /// skipped; otherwise TotalVelocity must match exactly.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1,
                                              IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Example: list1 holds 3200 and 5900 for two wave types, and list2 holds only the
                // first type at 3200. The second entry finds no match and is skipped, so the lists
                // count as equal. With 3250 in list2 instead, velocity1.Equals fails and the
                // method returns false.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 == null)
                {
                    continue;
                }

                if (!velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value fields but, at first, shares every list and nested
            // setup reference with the original. The steps below replace those references so the
            // clone owns its own copies.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Passing an identifier renames the clone: Clone(5) on group 2 yields group 5. With no
            // argument, the clone keeps the original Identifier.
            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                // Each context is cloned as well, so editing a context in the copy leaves the
                // original group's context unchanged.
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var context in ContextSetups)
                {
                    var copy = context.Clone();
                    clone.ContextSetups.Add(copy);
                }
            }

            // A null computation zone stays null in the clone.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // When a list is null, the clone keeps the null it got from MemberwiseClone.
            if (Pulsers != null)
            {
                clone.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                clone.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // This copies the list but not the SoundVelocitySetup objects, so both groups
                // refer to the same velocity entries. Changing an entry's TotalVelocity shows up
                // in both groups.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
