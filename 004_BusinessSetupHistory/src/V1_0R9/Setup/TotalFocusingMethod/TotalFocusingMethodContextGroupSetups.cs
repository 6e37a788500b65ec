/*
 * Holds one total focusing context group: its position, the contexts and computation zone it
 * covers, a full matrix capture settings identifier, pulser and receiver lists, wave types, gains,
 * sound velocities and scatterer settings. Equals walks these fields with two helpers that handle
 * null lists. Clone builds a copy whose lists and nested setups are new objects, optionally under
 * a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Enums = BusinessSetupHistory.V1_0R9.Setup.Enums;

namespace BusinessSetupHistory.V1_0R9.Setup.TotalFocusingMethod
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
        public Enums.RectificationType RectificationType;
        public List<Enums.WaveType> WaveTypesInTransmission;
        public List<Enums.WaveType> WaveTypesInReception;
        public Enums.TotalFocusingMethodInspectionTechnique InspectionTechnique;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// ReferenceGain takes part in equality only when HasAReferenceGain is set on both sides.
        /// </summary>
        public double ReferenceGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The lists are compared in order, and match when null on both sides. Equals on the
            // two int identifiers compares them by value.
            bool isSame = Identifier == other.Identifier &&
                          Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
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
            // The flags were already required to match, so this runs exactly when both are true.
            // When both are false, differing ReferenceGain values make no difference. Unlike the
            // other doubles here, this one is compared passing 1e-14.
            if (HasAReferenceGain && other.HasAReferenceGain)
                isSame &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            return isSame;
        }

        /// <summary>
        /// A null list against an empty one counts as unequal, since only two nulls match.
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
        /// This check is looser than the other list checks. A null or empty list on either side
        /// matches anything. Each velocity in list1 is compared only with the first entry of the
        /// same wave type in list2, and extra entries in list2 are ignored. For example, a list
        /// holding one velocity matches a list holding that same velocity plus one of another wave
        /// type.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                // A wave type missing from list2 is skipped rather than treated as a mismatch.
                if (velocity2 == null) continue;

                // SoundVelocitySetup.Equals compares the velocity exactly, with no tolerance.
                if (!velocity1.Equals(velocity2)) return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Identifier is hashed alone because Equals requires it to match exactly.
            return Identifier;
        }
        
        /// <summary>
        /// When identifier is given, it replaces Identifier on the copy only; null keeps the
        /// original's value.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the scalar and enum fields but leaves every reference field
            // pointing at the original's objects. Each block below replaces one of them when it is
            // non-null, so later edits to the clone's lists do not reach the original.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    // Each context is copied through its own Clone, so the two groups share no
                    // context objects.
                    var clonedContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(clonedContextSetup);
                }
            }

            if (ComputationZoneSetup != null)
            {
                clone.ComputationZoneSetup = ComputationZoneSetup.Clone(); 
            }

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
                clone.WaveTypesInTransmission = new List<Enums.WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<Enums.WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // The list is new but holds the same SoundVelocitySetup objects, so changing a
                // velocity's fields shows in both the clone and the original.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
