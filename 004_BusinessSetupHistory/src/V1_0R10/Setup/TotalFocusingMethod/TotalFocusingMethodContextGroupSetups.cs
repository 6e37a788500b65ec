/*
 * Describes one total focusing method context group: offsets, its contexts, a computation zone, a
 * full matrix capture settings identifier, pulser and receiver lists, wave types, rectification,
 * technique, gains, sound velocities and scatterer options. Equals compares these field by field,
 * using helpers for nullable lists and for velocities, and checks ReferenceGain only when both
 * sides have one. Clone builds a copy with fresh lists and a fresh zone and contexts, optionally
 * under a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Enums;

namespace BusinessSetupHistory.V1_0R10.Setup.TotalFocusingMethod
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

            // List fields have no initializer; two null lists match, and a null list never
            // matches a non-null one.
            var areEquals = Identifier == other.Identifier &&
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

            // HasAReferenceGain was already matched above, so when both flags are false the stored
            // ReferenceGain values are ignored; when both are true they must agree, with tolerance
            // argument 1e-14.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                areEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return areEquals;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            // Two nulls count as equal and a single null as unequal. Otherwise SequenceEqual
            // compares the elements in order with the default equality comparer.
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A missing or empty list on either side makes the velocities match, whatever the
            // other side holds.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Only the first entry in list2 with the same WaveType is considered. A wave type
                // missing from list2 is skipped, and entries that appear only in list2 are never
                // checked. For example, a list1 with two wave types compared against a list2
                // holding just one of them, at the same velocity, gives true.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 is null)
                {
                    continue;
                }

                // The match goes through SoundVelocitySetup.Equals, so TotalVelocity must agree
                // exactly rather than within a tolerance.
                if (!velocity1.Equals(velocity2))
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
            // Identifier is compared exactly in Equals, so equal groups always hash alike.
            return Identifier;
        }

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var copy = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            // When an identifier is passed, the copy takes it; otherwise the copy keeps the
            // original's identifier.
            if (identifier != null)
            {
                copy.Identifier = (int) identifier;
            }

            // MemberwiseClone leaves every list and nested object shared with the original, so
            // each non-null one is replaced below; null fields stay null in the copy.
            if (ContextSetups != null)
            {
                copy.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var setup in ContextSetups)
                {
                    // Each context is cloned, so editing a context in the copy leaves the original
                    // group untouched.
                    var setupCopy = setup.Clone();
                    copy.ContextSetups.Add(setupCopy);
                }
            }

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
                // The list is new, but the SoundVelocitySetup objects in it are the same instances
                // as in the original, so changing one of them changes it in both groups.
                copy.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }
            return copy;
        }
    }
}
