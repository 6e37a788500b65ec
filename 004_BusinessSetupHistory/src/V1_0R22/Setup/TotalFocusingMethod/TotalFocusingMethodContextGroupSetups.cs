/*
 * Represents one group of total focusing contexts: its contexts, computation zone, pulser and
 * receiver lists, wave types, gains and sound velocities, tied to a full matrix capture setting by
 * FullMatrixCaptureSettingsIdentifier. Equals compares scalars exactly or within tolerance, lists
 * through AreSameSequences, velocities through the looser AreSameVelocities, and ReferenceGain
 * only when both sides have one. Clone builds a copy whose lists, nested zone and contexts are new
 * objects, optionally under a new Identifier. The hash is Identifier alone, which Equals compares
 * exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R22.Setup.Enums;

namespace BusinessSetupHistory.V1_0R22.Setup.TotalFocusingMethod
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

            // The list fields match when both are null or both hold equal sequences.
            // ReferenceGain is checked separately below.
            var equals =
                Identifier == other.Identifier &&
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
                Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                HasAReferenceGain == other.HasAReferenceGain &&
                AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                IsScattererDirectional == other.IsScattererDirectional;

            // HasAReferenceGain already had to match above, so this runs only when both flags are
            // true. When both are false, ReferenceGain is ignored, so values 3 and 5 still give
            // equal groups.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                const double epsilon = 1e-14;
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, epsilon);
            }

            return equals;
        }

        /// <summary>
        /// Two nulls match and a single null fails. Otherwise SequenceEqual compares length, order
        /// and each element with its default equality.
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
        /// This check is one-sided and lenient. It passes when either list is null or empty;
        /// otherwise, for each velocity in list1, it looks up the first entry of list2 with the
        /// same WaveType.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            { return true; } // Ignore velocity comparison if there is none.

            foreach (SoundVelocitySetup velocity1 in list1)
            {
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(
                        v => v.WaveType == velocity1.WaveType);

                // A wave type missing from list2 is skipped rather than failing, and entries found
                // only in list2 are never checked. So list1 holding one velocity, and list2
                // holding that same velocity plus one for another wave type, gives true.
                if (velocity2 != null && !velocity1.Equals(velocity2))
                { return false; }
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
        { return Identifier; }

        /// <summary>
        /// MemberwiseClone copies the scalars. The steps below then replace each reference field,
        /// so the clone does not share lists, contexts or the zone with the source.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            TotalFocusingMethodContextGroupSetups result = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            // With a new identifier the clone is no longer equal to the source, since Equals
            // compares Identifier exactly.
            if (identifier != null)
            {
                // Do not keep identifier of source
                result.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                result.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup contextSetupClone = contextSetup.Clone();
                    result.ContextSetups.Add(contextSetupClone);
                }
            }

            result.ComputationZoneSetup = (ComputationZoneSetup == null) ? null : ComputationZoneSetup.Clone();

            if (Pulsers != null)
            { result.Pulsers = new List<int>(Pulsers); }

            if (Receivers != null)
            { result.Receivers = new List<int>(Receivers); }

            if (WaveTypesInTransmission != null)
            { result.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission); }

            if (WaveTypesInReception != null)
            { result.WaveTypesInReception = new List<WaveType>(WaveTypesInReception); }

            // Only the list is new; it holds the same SoundVelocitySetup instances as the source,
            // so changing one of them shows through both groups.
            if (SoundVelocities != null)
            { result.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities); }

            return result;
        }
    }
}
