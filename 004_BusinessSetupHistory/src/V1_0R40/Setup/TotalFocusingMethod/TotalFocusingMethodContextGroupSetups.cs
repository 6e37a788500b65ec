/*
 * Holds the settings of one group of total focusing method contexts: the contexts themselves, the
 * computation zone, pulser and receiver ranges, wave types, gains, sound velocities and a gain
 * map. Equals mixes several kinds of check. Integers, flags and enums must match exactly, doubles
 * match within a tolerance, and lists go through private helpers that each handle null in their
 * own way. Clone returns a copy whose list and array fields are new instances, so the copy can be
 * edited without touching the original's collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R40.Setup.Enums;

namespace BusinessSetupHistory.V1_0R40.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        /// <summary>
        /// May be null. Equals treats two null lists as equal, and Clone keeps null as null;
        /// otherwise Clone copies each element.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public int FirstPulser;
        public int PulserAperture;
        public int FirstReceiver;
        public int ReceiverAperture;
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// Counts in Equals only when HasAReferenceGain is set on both groups; otherwise its value
        /// is ignored.
        /// </summary>
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        public bool TCGAIMEnabled;
        /// <summary>
        /// Holds one double array per entry, and the rows may differ in length. Equals compares the
        /// entry count, then each row's length, then each value.
        /// </summary>
        public List<double[]> TCGAIMGainMap;
        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// Determines whether the specified <see cref="TotalFocusingMethodContextGroupSetups"/> is equal to the current <see cref="TotalFocusingMethodContextGroupSetups"/>.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // The three lists and ComplianceSetup match when null on both sides. Lists compare
            // element by element in order.
            // ComputationZoneSetup goes through static object.Equals, so two nulls are equal.
            var isEqual = (Identifier == other.Identifier) && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                          AreSameSequences(ContextSetups, other.ContextSetups) &&
                          Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                          Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                          RectificationType == other.RectificationType &&
                          AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                          AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                          InspectionTechnique == other.InspectionTechnique &&
                          Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                          Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
                          AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                          Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                          IsScattererDirectional == other.IsScattererDirectional &&
                          (TCGAIMEnabled == other.TCGAIMEnabled) && AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap) &&
                          Equals(ComplianceSetup, other.ComplianceSetup) &&
                          FirstPulser == other.FirstPulser &&
                          PulserAperture == other.PulserAperture &&
                          FirstReceiver == other.FirstReceiver &&
                          ReceiverAperture == other.ReceiverAperture;

            // HasAReferenceGain already had to match above, so this step runs only when both flags
            // are true. For example, two groups with the flag false and ReferenceGain values 3 and
            // 7 still compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isEqual;
        }

        /// <summary>
        /// Ordered comparison that allows null. Two nulls give true and exactly one null gives
        /// false; otherwise SequenceEqual pairs the elements by position using the element type's
        /// default equality.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side counts as a match, so a group with no velocities
            // equals any group on this field.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }
            // Each entry of list1 is paired with the first entry of list2 that has the same
            // WaveType. A wave type missing from list2 is skipped, and extra entries in list2 are
            // never visited. For example, list1 {L, T} against list2 {L} passes when the two L
            // entries are equal.
            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }
            return true;
        }

        private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2)
        {
            if (gainMap1 == null && gainMap2 == null)
            {
                return true;
            }

            // Exactly one null map is a mismatch, since the both-null case already returned.
            if (gainMap1 == null || gainMap2 == null)
            {
                return false;
            }

            if (gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            // Rows are paired by position. For example, [[1,2],[3]] against [[1,2],[3,4]] fails at
            // row 1 on length, before any value in that row is compared.
            for (var scan = 0; scan < gainMap1.Count; ++scan)
            {
                var array1 = gainMap1[scan];
                var array2 = gainMap2[scan];

                if (array1.Length != array2.Length)
                {
                    return false;
                }

                for (var index = 0; index < array1.Length; ++index)
                {
                    if (!Comparison.AreApproximatelyEqual(array1[index], array2[index]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Exact runtime type check: through this overload a subclass instance never equals a
            // base instance, although the typed Equals would accept one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Equals compares Identifier exactly, so equal groups always share a hash code, even
            // though most other fields compare within a tolerance.
            return Identifier;
        }

        /// <summary>
        /// Scalars come from MemberwiseClone, and list and array fields are then replaced with new
        /// instances. An identifier that is given replaces the copied one.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context is copied through its own Clone, so later edits to a cloned context
                // do not reach the original's context.
                foreach (var contextSetup in ContextSetups)
                {
                    var contextSetupClone = contextSetup.Clone();
                    clone.ContextSetups.Add(contextSetupClone);
                }
            }

            // The null-conditional call keeps a missing computation zone null in the copy.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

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
                // A new list, so adding or removing velocities on the clone leaves the original's
                // list unchanged.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            if (TCGAIMGainMap != null)
            {
                // Each row is copied with Array.Clone, so gain values in the clone can change
                // without touching the original map; a null row stays null.
                clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
            }

            // ComplianceSetup is the reference MemberwiseClone copied over, shared with the
            // original.
            return clone;
        }
    }
}
