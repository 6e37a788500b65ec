/*
 * Groups the context setups of one total focusing method configuration with the settings they
 * share: computation zone, capture settings identifier, pulser and receiver apertures, wave types,
 * gains, sound velocities, compliance and calibration data. Clone builds a copy with an optional
 * new Identifier and rebuilds the lists and the nested zone and contexts. Equals compares every
 * field, mixing exact, tolerance-based and null-tolerant checks through two private helpers.
 * GetHashCode returns Identifier, which stays consistent with Equals because equal groups must
 * have equal identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R42.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Passing identifier gives the copy a new Identifier: Clone(7) on a group with Identifier
        /// 3 yields a copy with Identifier 7, while Clone() keeps 3.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone first copies every field, so the scalars are done, but each
            // reference field still points at the original's objects until it is replaced below.
            TotalFocusingMethodContextGroupSetups clonedGroup = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier.HasValue)
            {
                clonedGroup.Identifier = identifier.Value;
            }

            // A null ContextSetups stays null in the copy. Otherwise each context is cloned, and
            // because that clone is memberwise, each copied context still shares its SizingCurve
            // with the original.
            if (ContextSetups != null)
            {
                clonedGroup.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup clonedContextSetup = contextSetup.Clone();
                    clonedGroup.ContextSetups.Add(clonedContextSetup);
                }
            }

            clonedGroup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (WaveTypesInTransmission != null)
            {
                clonedGroup.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clonedGroup.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            // New lists mean that adding or removing entries on the copy leaves the original
            // alone, but the SoundVelocitySetup objects inside are the same instances.
            // ComplianceSetup and UncalibratedArea are never replaced and stay shared.
            if (SoundVelocities != null)
            {
                clonedGroup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clonedGroup;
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

            // ContextSetups, both wave type lists and ComplianceSetup match when null on both
            // sides. Lists are compared in order.
            bool isEqual = Identifier == other.Identifier &&
                           Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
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
                           Equals(ComplianceSetup, other.ComplianceSetup) &&
                           FirstPulser == other.FirstPulser &&
                           PulserAperture == other.PulserAperture &&
                           FirstReceiver == other.FirstReceiver &&
                           ReceiverAperture == other.ReceiverAperture &&
                           Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 0.00000000000001) &&
                           IsTcgCalibrated == other.IsTcgCalibrated &&
                           Equals(UncalibratedArea, other.UncalibratedArea);

            // ReferenceGain matters only when both groups have a reference gain. With the flag
            // false on both, ReferenceGain 1.0 and 2.0 still compare equal; with the flag true,
            // the same values make the groups unequal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 0.00000000000001);
            }

            return isEqual;
        }

        /// <summary>
        /// Returns false when exactly one side is null, so an empty list and a null list differ;
        /// non-null sequences must match pairwise in order.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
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

        /// <summary>
        /// Unlike AreSameSequences, this match is lenient and keyed on WaveType. A null or empty
        /// list on either side matches anything, and for each entry in list1 only the first list2
        /// entry with the same WaveType is checked, so entries found in only one list are ignored.
        /// For example, list1 with one entry for wave type A and list2 with an equal A entry plus a
        /// B entry compare equal.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (SoundVelocitySetup velocity1 in list1)
            {
                SoundVelocitySetup matchingVelocity = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

                if (matchingVelocity != null && !velocity1.Equals(matchingVelocity))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Identifier is also the hash code, so changing it on an instance held in a hash-based
        /// collection stops lookups from finding it.
        /// </summary>
        public int Identifier;
        public double IndexOffset;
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
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        public ComplianceSetup ComplianceSetup;
        public double ReferenceAmplitude;
        public bool IsTcgCalibrated;
        /// <summary>
        /// UncalibratedArea starts as an empty area rather than null and is compared through static
        /// object.Equals.
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
    }
}
