/*
 * Holds one TFM context group: contexts, computation zone, a settings identifier, pulser and
 * receiver lists, wave types, rectification, inspection technique, gains, sound velocities and
 * scatterer options. Equality compares these by value, with special rules for ReferenceGain and
 * SoundVelocities. The hash uses only Identifier, and Clone gives a copy whose lists and nested
 * setups are not shared, except the SoundVelocities elements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R16.Setup.Enums;

namespace BusinessSetupHistory.V1_0R16.Setup.TotalFocusingMethod {
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups> {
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
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

        public bool Equals(TotalFocusingMethodContextGroupSetups other) {
            if (other is null) {
                return false;
            }

            if (ReferenceEquals(this, other)) {
                return true;
            }

            // All lists except SoundVelocities are compared in order; two null lists match.
            // ReferenceGain takes no part in this expression.
            var result = Identifier == other.Identifier &&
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

            // ReferenceGain counts only when both groups have one, and then within 1e-14. Because
            // result already requires equal HasAReferenceGain flags, two groups without a
            // reference gain are equal whatever their ReferenceGain values.
            if (HasAReferenceGain && other.HasAReferenceGain) {
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return result;
        }

        /// <summary>
        /// Two nulls match and one null fails. Otherwise SequenceEqual applies each element's
        /// default equality in order, so [1, 2] differs from [2, 1].
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second) {
            if (first == null || second == null) {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Returns true when either list is null or empty. Otherwise each entry of list1 is paired
        /// with the first entry of list2 that has the same WaveType. Unpaired entries are skipped,
        /// and only pairs must be equal. For example, list1 holding only WaveType X and list2
        /// holding only WaveType Y compare equal. Extra wave types in list2 are never examined.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2) {
            if (list1 is null || list1.Count == 0 || list2 is null || list2.Count == 0) {
                return true;
            }

            foreach (var velocity1 in list1) {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

                if (velocity2 is null) {
                    continue;
                }

                if (!velocity1.Equals(velocity2)) {
                    return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj) {
            if (obj is null) {
                return false;
            }

            if (ReferenceEquals(this, obj)) {
                return true;
            }

            // Derived-type objects are rejected before the typed Equals runs.
            if (obj.GetType() != GetType()) {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode() {
            // Equals compares Identifier exactly, so equal groups always share this hash.
            return Identifier;
        }

        /// <summary>
        /// Starts from a memberwise copy, so every value field, Identifier included, is kept unless
        /// identifier is given; Clone(5) yields Identifier 5. The steps below replace the shared
        /// references: contexts and the computation zone are cloned, the int and WaveType lists are
        /// copied, and SoundVelocities gets a new list holding the same SoundVelocitySetup objects.
        /// Null members stay null.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null) {
            if (!(MemberwiseClone() is TotalFocusingMethodContextGroupSetups result)) {
                return null;
            }

            if (identifier != null) {
                result.Identifier = identifier.Value;
            }

            if (ContextSetups != null) {
                result.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups) {
                    var clone = contextSetup.Clone();
                    result.ContextSetups.Add(clone);
                }
            }

            result.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null) {
                result.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null) {
                result.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null) {
                result.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null) {
                result.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null) {
                result.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }
                
            return result;
        }
    }
}
