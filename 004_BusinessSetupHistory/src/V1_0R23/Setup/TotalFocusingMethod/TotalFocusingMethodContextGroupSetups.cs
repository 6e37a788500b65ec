/*
 * Describes a total focusing method context group: its contexts, computation zone, linked capture
 * settings identifier, element lists, wave types, gains, sound velocities and scatterer settings.
 * Equality mixes exact checks, approximate double checks, order-sensitive list checks and a
 * lenient velocity check, and adds ReferenceGain only when both groups have one. Clone returns a
 * copy whose lists and whose nested context and zone objects are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R23.Setup.Enums;

namespace BusinessSetupHistory.V1_0R23.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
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
            // sequences; the comparison is order-sensitive.
            var isEqual = Identifier == other.Identifier && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) && AreSameSequences(ContextSetups, other.ContextSetups) &&
                          Equals(ComputationZoneSetup, other.ComputationZoneSetup) && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                          AreSameSequences(Pulsers, other.Pulsers) && AreSameSequences(Receivers, other.Receivers) && RectificationType == other.RectificationType &&
                          AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                          InspectionTechnique == other.InspectionTechnique && Comparison.AreApproximatelyEqual(Gain, other.Gain) && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                          HasAReferenceGain == other.HasAReferenceGain && AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                          Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                          IsScattererDirectional == other.IsScattererDirectional;

            // ReferenceGain only counts when both groups have one; with HasAReferenceGain false on
            // both, differing ReferenceGain values still compare as equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isEqual;
        }

        /// <summary>
        /// Two nulls match and one null against a list fails. Two lists must hold equal items in
        /// the same order, so [1, 2] and [2, 1] differ.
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
        /// Matches velocities by wave type instead of by position, and the check passes if either
        /// list is null or empty. For each velocity in list1, only the first entry of list2 with
        /// the same WaveType is compared. A wave type present in list1 but absent from list2 is not
        /// a mismatch, and entries of list2 whose type is absent from list1 are never inspected.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // If list2 holds two velocities of the wave type being checked, only the first of
                // them is compared; if it holds none, velocity2 is null and the loop moves on.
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
            // Equal groups always share Identifier, so hashing it alone stays consistent with the
            // approximate comparisons in Equals.
            return Identifier;
        }

        /// <summary>
        /// Passing identifier gives the copy a new Identifier: Clone(7) returns a copy with
        /// Identifier 7, while Clone() keeps the source's value.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field, including list references, so each reference
            // field is replaced below to stop the copy sharing collections with the source.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var contextSetup in ContextSetups)
                {
                    var contextSetupClone = contextSetup.Clone();
                    clone.ContextSetups.Add(contextSetupClone);
                }
            }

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

            if (SoundVelocities != null)
            {
                // The new list still holds the same SoundVelocitySetup instances, so changing an
                // element's fields affects both groups.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
