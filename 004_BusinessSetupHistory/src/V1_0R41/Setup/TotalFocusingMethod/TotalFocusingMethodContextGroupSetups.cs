/*
 * Describes one group of total focusing method contexts: the contexts, a computation zone, a full
 * matrix capture settings identifier, pulser and receiver apertures, wave types, gains, sound
 * velocities, scatterer settings, a gain map and compliance settings. Equals compares all of these
 * and uses helpers for the lists, because each list kind has its own rule. Clone builds a copy
 * whose lists and nested context and zone setups are new. The hash code is Identifier alone, which
 * Equals also requires to match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R41.Setup.Enums;


namespace BusinessSetupHistory.V1_0R41.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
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

        public bool TCGAIMEnabled;

        public List<double[]> TCGAIMGainMap;

        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// ReferenceGain is left out of the main chain. HasAReferenceGain must match, and the gains
        /// themselves are compared, within 1e-14, only when both sides have one. For example, two
        /// groups with HasAReferenceGain false and ReferenceGain 3 and 5 still compare equal.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // ContextSetups, WaveTypesInTransmission, WaveTypesInReception, ComplianceSetup and
            // ComputationZoneSetup may be null; two nulls match.
            var isTheSame = Identifier == other.Identifier
                            && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                            && AreSameSequences(ContextSetups, other.ContextSetups)
                            && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                            && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                            && RectificationType == other.RectificationType
                            && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                            && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                            && InspectionTechnique == other.InspectionTechnique
                            && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                            && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                            && HasAReferenceGain == other.HasAReferenceGain
                            && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                            && TCGAIMEnabled == other.TCGAIMEnabled
                            && AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap)
                            && Equals(ComplianceSetup, other.ComplianceSetup)
                            && FirstPulser == other.FirstPulser
                            && PulserAperture == other.PulserAperture
                            && FirstReceiver == other.FirstReceiver
                            && ReceiverAperture == other.ReceiverAperture
                            && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                            && IsScattererDirectional == other.IsScattererDirectional;

            // If the flags differ, isTheSame is already false, so this &= only matters when both
            // flags are true.
            if(HasAReferenceGain && other.HasAReferenceGain)
            {
                isTheSame &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isTheSame;
        }

        /// <summary>
        /// Two null sequences match, and one null does not. Otherwise items are compared in order
        /// with their default equality, which for context setups means
        /// TotalFocusingMethodContextSetup.Equals.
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
        /// A missing or empty list on either side counts as a match, and only wave types present in
        /// both lists are compared. For each velocity in list1, the first entry in list2 with the
        /// same WaveType must equal it, and entries without a partner are ignored. For example,
        /// list1 holding a velocity for wave type A matches list2 holding an equal velocity for A
        /// plus one for B.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null)
                {
                    if (!velocity1.Equals(velocity2))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Null on both sides matches, and null on one side does not. Otherwise the row counts must
        /// agree, then each row's length, then each value within Comparison's default tolerance.
        /// For example, rows [1, 2] and [3] against rows [1, 2] and [3, 4] fail on the second row's
        /// length.
        /// </summary>
        private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2)
        {
            if (gainMap1 == null && gainMap2 == null)
            {
                return true;
            }

            if (gainMap1 == null || gainMap2 == null)
            {
                return false;
            }

            if (gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            for (var i = 0; i < gainMap1.Count; i++)
            {
                var elements1 = gainMap1[i];
                var elements2 = gainMap2[i];

                if (elements1.Length != elements2.Length)
                {
                    return false;
                }

                for (var j = 0; j < elements1.Length; j++)
                {
                    if (!Comparison.AreApproximatelyEqual(elements1[j], elements2[j]))
                    {
                        return false;
                    }
                }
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

            // This is an exact type check, so a derived instance never equals a base one.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Equals requires equal Identifier values, so equal groups always share this hash.
            return Identifier;
        }

        /// <summary>
        /// Passing identifier gives the copy a new Identifier, and leaving it null keeps the
        /// original's. Value fields come across through MemberwiseClone, and the list and nested
        /// fields below are then replaced with copies.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context is copied with its own Clone, so the new list holds new instances
                // rather than the original's.
                foreach (var contextSetup in ContextSetups)
                {
                    var copyContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(copyContextSetup);
                }
            }
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();
            if (WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            // The list is new, but it holds the same SoundVelocitySetup instances. ComplianceSetup
            // also stays shared with the original through MemberwiseClone.
            if (SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            if (TCGAIMGainMap != null)
            {
                // Each row array is cloned, so the copied gain values are independent of the
                // original, and a null row stays null.
                clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
            }

            return clone;
        }
    }
}
