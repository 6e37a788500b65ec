/*
 * Describes a group of focusing contexts: offsets, contexts, computation zone, pulser and receiver
 * numbers, wave types, gain and sound velocities. Equality compares the lists in order, each
 * either null on both sides or equal. The sound velocities follow a looser rule that matches
 * entries by wave type. Clone gives a copy whose lists are new, so adding to or removing from them
 * leaves the source alone. The hash uses only Identifier, which Equals compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R0.Setup.Enums;

namespace BusinessSetupHistory.V1_0R0.Setup.TotalFocusingMethod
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

        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// All list fields except SoundVelocities match when both are null or both hold equal
        /// sequences. Order counts: Pulsers [1,2] and [2,1] are unequal.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }
            // The doubles use AreApproximatelyEqual without an explicit tolerance.
            // FullMatrixCaptureSettingsIdentifier goes through the static object.Equals on boxed
            // ints, which matches when the values are equal.
            return Identifier == other.Identifier &&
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
                   AreSameVelocities(SoundVelocities, other.SoundVelocities);
        }

        /// <summary>
        /// A null on one side only gives false, and two nulls give true. Otherwise SequenceEqual
        /// compares the elements pairwise in order through the default equality comparer.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2)
        {
            // If either list is null or empty, the velocities count as the same. For example, [A]
            // against an empty list gives true.
            if (list1 is null || list1.Count == 0 || list2 is null || list2.Count == 0)
            {
                return true;
            }
            // Each entry in list1 is paired with the first entry in list2 that has the same
            // WaveType. An entry with no partner passes, and entries found only in list2 are never
            // checked. So [A] against [A, B] gives true whenever the two A entries are Equal.
            return list1.All(velocity1 =>
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                return velocity2 is null || velocity1.Equals(velocity2);
            });
        }

        public override bool Equals(object obj)
        {
            if (obj is null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            // The exact type check makes an instance of a derived class unequal to an instance of
            // this class, even when all the fields match.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal groups always share this hash.
            return Identifier;
        }

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the scalars and enums and leaves every reference shared. The
            // steps below then replace each non-null list, so a null list stays null in the clone.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }
            if (ContextSetups != null)
            {
                // Each context is cloned separately, so the clone's contexts can be edited without
                // touching the source's contexts.
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    var newContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(newContextSetup);
                }
            }
            // The computation zone is cloned only when present; a null zone stays null.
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
                // The list is new, but it holds the same SoundVelocitySetup objects as the source,
                // so changes made inside one of them show up in both groups.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }
            return clone;
        }
    }
}
