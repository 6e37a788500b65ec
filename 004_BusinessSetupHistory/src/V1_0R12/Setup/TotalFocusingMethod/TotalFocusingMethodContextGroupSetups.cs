/*
 * Groups the total focusing contexts that share one capture configuration: offsets, computation
 * zone, pulser and receiver lists, wave types, rectification, gains, sound velocities and
 * scatterer settings. Clone produces a copy whose lists and nested setups can be edited without
 * touching the source, optionally under a new Identifier. Equality mixes exact, ordered and
 * tolerance-based checks, and treats ReferenceGain and the sound velocities more loosely, as
 * described at each step. GetHashCode returns Identifier, which Equals compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R12.Setup.Enums;
using SetupHistoryConverter;

namespace BusinessSetupHistory.V1_0R12.Setup.TotalFocusingMethod
{
    [Setup("BusinessSetupHistory", "CND.TOTALFOCUS.CONTEXTGROUP", "TotalFocusingMethod")]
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

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // At this point the copy shares every list and nested reference with the source; the
            // steps below replace each one that is non-null.
            var copy = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // A null identifier keeps the source's Identifier, so Clone() with no argument gives a
            // copy with the same ID.
            if (identifier != null)
            {
                copy.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                // Each context is cloned on its own, so editing copy.ContextSetups or its items
                // leaves the source untouched.
                copy.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var contextSetup in ContextSetups)
                {
                    var clone = contextSetup.Clone();
                    copy.ContextSetups.Add(clone);
                }
            }

            // A null zone stays null in the copy.
            copy.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            {
                copy.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                copy.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                copy.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                copy.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // The list is new, but its entries are added as they are, without being cloned.
                copy.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return copy;
        }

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

            // ContextSetups, Pulsers, Receivers and both wave type lists are compared in order and
            // match when null on both sides.
            // ReferenceGain is handled below.
            var equals = Identifier == other.Identifier
                         && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                         && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
                         && AreSameSequences(ContextSetups, other.ContextSetups)
                         && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                         && FullMatrixCaptureSettingsIdentifier.Equals(other.FullMatrixCaptureSettingsIdentifier)
                         && AreSameSequences(Pulsers, other.Pulsers) && AreSameSequences(Receivers, other.Receivers)
                         && RectificationType == other.RectificationType
                         && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                         && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                         && InspectionTechnique == other.InspectionTechnique
                         && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                         && HasAReferenceGain == other.HasAReferenceGain
                         && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                         && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                         && IsScattererDirectional == other.IsScattererDirectional;

            // HasAReferenceGain already had to match above, so ReferenceGain only counts when both
            // flags are true: two groups with the flag off and ReferenceGain 3 and 7 are still
            // equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return equals;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                // Two nulls match; a null against any list, even an empty one, does not.
                return first == null && second == null;
            }

            // Order matters: {1, 2} and {2, 1} are unequal.
            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side matches anything, so an empty list equals a list
            // of three velocities.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                // Each velocity in list1 is checked only against the first list2 entry with the
                // same WaveType; a WaveType missing from list2 is skipped, and extra list2 entries
                // are never looked at. For example, list1 {L} and list2 {L, T} match when the two
                // L entries are equal.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                    return false;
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

            // Only the exact runtime type is accepted, so subclass instances do not equal base
            // instances here.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
    }
}
