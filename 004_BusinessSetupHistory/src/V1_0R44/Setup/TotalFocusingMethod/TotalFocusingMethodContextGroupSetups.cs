/*
 * Describes one TFM context group: its contexts, computation zone, apertures, wave types, gains,
 * sound velocities, compliance data, uncalibrated area and gates. The typed Equals mixes exact,
 * approximate and null-tolerant checks through two private helpers. It then adds ReferenceGain
 * only when both groups flag one. GetHashCode returns Identifier alone. Clone returns a copy with
 * its own context, wave-type, velocity and gate lists, and can give the copy a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R44.Setup.Enums;

namespace BusinessSetupHistory.V1_0R44.Setup.TotalFocusingMethod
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
        /// <summary>
        /// Compared only when HasAReferenceGain is set on both groups; otherwise its value does not
        /// affect equality.
        /// </summary>
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        public ComplianceSetup ComplianceSetup;
        public double ReferenceAmplitude;
        public bool IsTcgCalibrated;
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
        /// <summary>
        /// Starts empty because Equals calls SequenceEqual on it directly; Clone keeps a null list
        /// as null.
        /// </summary>
        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();
        public TfmDataSource DataSource;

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
           
            // ContextSetups, both wave type lists and ComplianceSetup match when null on both sides;
            // GateSetups must be non-null here for SequenceEqual. Velocities go through
            // the lenient AreSameVelocities.
            var equals = (Identifier == other.Identifier)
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
                && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                && IsScattererDirectional == other.IsScattererDirectional
                && Equals(ComplianceSetup, other.ComplianceSetup)
                && FirstPulser == other.FirstPulser
                && PulserAperture == other.PulserAperture
                && FirstReceiver == other.FirstReceiver
                && ReceiverAperture == other.ReceiverAperture
                && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14)
                && IsTcgCalibrated == other.IsTcgCalibrated
                && Equals(UncalibratedArea, other.UncalibratedArea)
                && GateSetups.SequenceEqual(other.GateSetups)
                && DataSource == other.DataSource;

            // HasAReferenceGain already had to match above, so this runs only when both flags are
            // true. Example: with both flags false and ReferenceGain 3 against 5, the groups still
            // count as equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return equals;
        }

        /// <summary>
        /// Two nulls count as equal and exactly one null as different; otherwise SequenceEqual
        /// compares the items in order with the default equality of T.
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
        /// Returns true when either list is null or empty. Otherwise each velocity in list1 is
        /// matched by WaveType against list2, and only a matched pair that differs fails; unmatched
        /// entries on either side are ignored. Example: list1 has one velocity for wave type A,
        /// list2 has the same one plus one for wave type B, and the result is true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // FirstOrDefault stops at the first entry with that WaveType, so later duplicates
                // in list2 are never compared. No match gives null, and the item is skipped.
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

            return obj.GetType() == GetType() && Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Equal groups have equal Identifier, so they share this hash; nothing else enters it.
            return Identifier;
        }

        /// <summary>
        /// Passing an identifier gives the copy that Identifier; null keeps the source's.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone first copies every field, so any reference field not replaced below
            // still points at the source's object.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier.HasValue)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context is copied through its own Clone, so the new list holds new context
                // objects.
                foreach (var setup in ContextSetups)
                {
                    var newSetup = setup.Clone();
                    clone.ContextSetups.Add(newSetup);
                }
            }

            // A null zone stays null; otherwise the clone gets its own zone through
            // MemberwiseClone.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (WaveTypesInTransmission != null)
            {
                // The WaveType values go into a fresh list, so adding or removing items on one
                // side does not touch the other.
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }
            
            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            // Only the list is new. The SoundVelocitySetup items, ComplianceSetup and
            // UncalibratedArea stay shared with the source.
            if (SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            // Gates are rebuilt one by one with all seven fields copied, so the copies share no
            // gate objects with the source. A null list stays null.
            clone.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            return clone;
        }
    }
}
