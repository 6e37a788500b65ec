/*
 * Describes one group of TFM contexts: the contexts themselves, their computation zone, a capture
 * settings identifier, element lists, wave types, gains and scatterer settings. Equals compares
 * every field, with null lists equal only to null, and uses a looser rule for sound velocities.
 * ReferenceGain is compared only when both groups have one. Clone copies the group with fresh
 * lists and cloned contexts and zone, optionally under a new Identifier. The hash is the
 * Identifier, which Equals compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R20.Setup.Enums;

namespace BusinessSetupHistory.V1_0R20.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups: IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;

        public double IndexOffset;
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        public int FullMatrixCaptureSettingsIdentifier;
        /// <summary>
        /// These lists are not initialized. Equals matches every list except SoundVelocities when
        /// null on both sides.
        /// </summary>
        public List<int> Pulsers;
        public List<int> Receivers;

        public RectificationType RectificationType;
        
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;

        public TotalFocusingMethodInspectionTechnique InspectionTechnique;
         
        public double Gain;

        /// <summary>
        /// When false, Equals ignores ReferenceGain, so two groups without a reference gain match
        /// whatever ReferenceGain holds.
        /// </summary>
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

            // Doubles here use the library's default tolerance, while ReferenceGain below uses
            // 1e-14. ComputationZoneSetup goes through object.Equals, so two null zones match.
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
                Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                IsScattererDirectional == other.IsScattererDirectional &&
                AreSameVelocities(SoundVelocities, other.SoundVelocities);
            // HasAReferenceGain already had to match above, so this runs only when both groups
            // have a reference gain. If both lack one, ReferenceGain is never read.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return equals;
        }

        /// <summary>
        /// Null on one side fails and two nulls pass. Otherwise the sequences must match element by
        /// element in order, using the element type's default equality.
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
        /// Compares only the wave types found in both lists. For each entry of list1, the first
        /// entry of list2 with the same WaveType must equal it, and an entry with no match is
        /// skipped. If list1 holds only wave type X at 5900 and list2 only wave type Y, the result
        /// is true; X at 5900 against X at 5920 gives false. Entries found only in list2 are never
        /// inspected.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null ||
                list1.Count == 0 ||
                list2 == null ||
                list2.Count == 0)
            {
                // check nothing as can be fetched by old pulser status after appply/report
                return true;
            }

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
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != this.GetType())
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
        /// MemberwiseClone copies every value field and reference. The steps below then replace
        /// each list and the zone with copies, so later edits to the clone's lists do not reach the
        /// source.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                // A supplied identifier overrides the copied one. Equals and GetHashCode both key
                // on Identifier, so a renumbered clone no longer equals its source.
                clone.Identifier = identifier.Value;
            }
            
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    var clonedContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(clonedContextSetup);
                }
            }

            // A null zone stays null through the null-conditional call.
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
                // The new list holds the same SoundVelocitySetup objects, so editing an entry's
                // fields through the clone also changes the source's entry.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
