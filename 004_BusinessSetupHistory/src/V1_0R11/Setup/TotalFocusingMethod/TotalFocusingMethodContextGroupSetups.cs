/*
 * Describes a group of focusing contexts: offsets, a list of per-context setups, a computation
 * zone, the identifier of a capture setting, pulser and receiver lists, wave types, gains, sound
 * velocities and scatterer values. Equals compares nearly every field. Lists go through
 * null-aware, order-sensitive AreSameSequences, the velocities through the looser
 * AreSameVelocities, and the reference gain counts only when both sides have one. Clone returns a
 * copy with new lists, cloned context setups and zone, and optionally a new identifier.
 * GetHashCode returns Identifier, which equal groups share.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R11.Setup.Enums;

namespace BusinessSetupHistory.V1_0R11.Setup.TotalFocusingMethod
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

        #region IEquatable implementation

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }
            
            // All the lists except SoundVelocities match when both are null or both hold equal
            // sequences.
            var isEqual = Identifier == other.Identifier &&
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

            // HasAReferenceGain already had to match, so this branch runs only when both flags are
            // true. With both flags false, ReferenceGain values of 10 and 20 still leave the
            // groups equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1E-14);
            }

            return isEqual;
        }

        /// <summary>
        /// Otherwise the sequences must have the same length and equal elements at each position.
        /// Elements are compared through EqualityComparer&lt;T&gt;.Default, which uses
        /// IEquatable&lt;T&gt;.Equals for the setup types and value equality for ints and enums.
        /// [1,2,3] matches [1,2,3] but not [1,3,2].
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
        /// Compares only the wave types that both lists contain, so order and extra entries do not
        /// matter. Each list1 entry is checked with SoundVelocitySetup.Equals against the first
        /// list2 entry of the same WaveType, and later duplicates in list2 are never examined. If
        /// list1 holds one wave type at 5900 and list2 holds only another type at 3200, nothing is
        /// shared and the result is true. Adding the first type at 5901 to list2 makes the result
        /// false.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                // At least one list is null or empty : there is nothing to compare
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // We find the correct velocity in second list
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 == null)
                {
                    // WaveType not present in the second list : not part of check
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
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Because the runtime types must match exactly, a derived instance never equals a base
            // one, unlike the PhasedArray setups, which cast with `as`.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal groups hash alike. Groups that
            // differ only in other fields collide.
            return Identifier;
        }
        #endregion

        /// <summary>
        /// A non-null identifier is given to the copy, and null keeps the source's. MemberwiseClone
        /// first copies every field; each list and the zone are then replaced, so edits to the
        /// copy's lists do not reach the source. The SoundVelocitySetup objects are not cloned:
        /// both velocity lists refer to the same instances, so changing one element's TotalVelocity
        /// shows in both. Fields not reassigned below keep what MemberwiseClone copied.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            // A null list stays null on the copy, since MemberwiseClone has already copied the
            // null. The same holds for each list below.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var ctxtSetups in ContextSetups)
                {
                    var ctxtSetupsClone = ctxtSetups.Clone();
                    clone.ContextSetups.Add(ctxtSetupsClone);
                }
            }

            // A null zone stays null through the ?. operator.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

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

            if(SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
