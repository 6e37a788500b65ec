/*
 * Describes a group of focusing contexts together with the capture setting identifier it refers
 * to, its pulsers and receivers, wave types, gain settings, sound velocities and scatterer
 * options. Equals compares almost every field but treats the reference gain and the sound
 * velocities leniently. Clone produces a copy whose lists and nested setups can be replaced or
 * edited apart from the original, optionally under a new identifier. The hash is the identifier
 * alone, which Equals compares exactly.
 */
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R14.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R14.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        /// <summary>
        /// The list fields have no initializer. Equals compares all of them except SoundVelocities
        /// in order, and a null list there equals only another null list.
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

            // Every field except ReferenceGain goes into this result; since HasAReferenceGain must
            // match, both flags are afterwards either set or clear.
            bool isSameWithoutReferenceGain = Identifier == other.Identifier &&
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
                    HasAReferenceGain == other.HasAReferenceGain &&
                    AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                    Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                    IsScattererDirectional == other.IsScattererDirectional;

            // With both flags clear, ReferenceGain values of 3 and 7 still leave the groups equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isSameWithoutReferenceGain &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isSameWithoutReferenceGain;
        }

        /// <summary>
        /// Two nulls count as the same sequence and a single null does not; otherwise items are
        /// compared in order with their default equality, which for the context setups is their
        /// IEquatable Equals.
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
        /// Velocities are matched by wave type, not by position: each entry of list1 is compared
        /// with the first entry of list2 that has its wave type, and an entry with no such partner
        /// is skipped. A null or empty list on either side makes the lists match outright, so a
        /// group with no velocities equals one with any velocities.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // FirstOrDefault yields null when list2 has no velocity of this wave type; the
                // lambda reads v.WaveType, so entries of list2 must not be null.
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

        /// <summary>
        /// A given identifier replaces the copied one, so Clone(5) yields a group with Identifier 5
        /// and otherwise the same values.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value and enum fields outright but leaves the list and
            // nested setup fields pointing at the original's objects; the steps below replace each
            // of those that is set.
            TotalFocusingMethodContextGroupSetups group = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                group.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                // Each context setup is cloned, so editing a context in the copy leaves the
                // original group's context unchanged.
                group.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup clonedContext = contextSetup.Clone();
                    group.ContextSetups.Add(clonedContext);
                }
            }

            group.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            {
                group.Pulsers = new List<int>(Pulsers);
            }
            if (Receivers != null)
            {
                group.Receivers = new List<int>(Receivers);
            }
            if (WaveTypesInTransmission != null)
            {
                group.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }
            if (WaveTypesInReception != null)
            {
                group.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }
            if (SoundVelocities != null)
            {
                // The new list holds the same SoundVelocitySetup entries; they are not cloned the
                // way context setups are.
                group.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return group;
        }
    }
}
