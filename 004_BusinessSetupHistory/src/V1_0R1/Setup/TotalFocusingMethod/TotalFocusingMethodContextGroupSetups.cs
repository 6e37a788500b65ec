/*
 * Describes one total focusing method context group: identifier and offsets, its contexts, a
 * computation zone, a capture settings identifier, pulser and receiver lists, rectification, wave
 * types sent and received, sound velocities, inspection technique and gain. Equals compares these
 * in order through helpers that tolerate null. GetHashCode uses only the exactly compared
 * Identifier. Clone builds a copy with new lists and new context and zone objects, optionally
 * under a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R1.Setup.Enums;

namespace BusinessSetupHistory.V1_0R1.Setup.TotalFocusingMethod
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

        public List<SoundVelocitySetup> SoundVelocities;

        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        public double Gain;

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

            // Every list compared in sequence matches when both are null or both hold equal items,
            // and its order matters. SoundVelocities is the exception: it goes last, through
            // AreSameVelocities, which tolerates null and empty lists.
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
        /// Two null sequences are equal and one null sequence is unequal. Otherwise the result
        /// comes from SequenceEqual, which needs the same length and pairwise equal items in the
        /// same order, under each item's default equality.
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
        /// Is the list of all the velocities in each wave type the same in both of the setups?
        /// </summary>
        /// <returns>True if the lists are the same</returns>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // If one or both setup does not contain any velocity, act as if they are the same
            if (list1 == null ||
                list1.Count == 0 ||
                list2 == null ||
                list2.Count == 0)
            {
                return true;
            }

            // Only list1 drives the loop, and each velocity is matched to the first list2 entry
            // with the same wave type. A wave type missing from list2 is skipped, and so is any
            // wave type found only in list2. Example: list1 holds type A at 3000; list2 holds A at
            // 3000 and B at 1500. That gives true, but with A at 3001 in list2 it gives false,
            // because SoundVelocitySetup.Equals compares velocities exactly.
            foreach (var velocity1 in list1)
            {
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
            // Identifier is compared exactly in Equals, so equal groups always hash alike.
            return Identifier;
        }

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field, so the value fields are done here, and each
            // reference field still points at the original's object until it is replaced below;
            // null lists stay null.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                // Clone(5) gives the copy Identifier 5, while Clone() keeps the original's.
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var ctx in ContextSetups)
                {
                    // Each context is cloned, so edits to the copy's contexts do not reach the
                    // original's.
                    var newCtx = ctx.Clone();
                    clone.ContextSetups.Add(newCtx);
                }
            }

            // A null zone stays null through the ?. operator.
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
                // The list is new, but it holds the same SoundVelocitySetup objects as the
                // original, so a velocity changed through either group is seen by both.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
