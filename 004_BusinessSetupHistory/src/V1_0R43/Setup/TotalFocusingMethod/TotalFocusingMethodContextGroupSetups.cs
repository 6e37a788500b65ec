/*
 * Holds one context group as public fields: identifiers, pulser and receiver apertures, gains,
 * wave types, sound velocities, a computation zone, contexts, gates and an uncalibrated area.
 * Equals uses a rule per field: exact for integers, flags and enums, tolerance for doubles, and
 * ordered null-tolerant matching for most lists. Velocities are matched by wave type, and
 * ReferenceGain counts only when both sides have one. Clone copies the group with fresh lists,
 * optionally under a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Enums;

namespace BusinessSetupHistory.V1_0R43.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;

        public double IndexOffset;

        /// <summary>
        /// ContextSetups, both wave-type lists, ComputationZoneSetup, SoundVelocities and
        /// ComplianceSetup have no initializer and start null. Equals and Clone both accept null
        /// for them.
        /// </summary>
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
        /// Compared only when HasAReferenceGain is true on both sides. With both flags false,
        /// groups whose ReferenceGain values differ still compare equal.
        /// </summary>
        public double ReferenceGain;

        public double SoftGain;

        public List<SoundVelocitySetup> SoundVelocities;

        public double ScattererAngle;

        public bool IsScattererDirectional;

        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// ReferenceAmplitude and ReferenceGain are compared with an explicit 1e-14 tolerance
        /// argument. The other doubles in this class are compared without an explicit tolerance.
        /// </summary>
        public double ReferenceAmplitude;

        public bool IsTcgCalibrated;

        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();

        public TfmDataSource DataSource;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // ContextSetups, both wave-type lists and GateSetups are compared in order. The first
            // three and ComplianceSetup match when null on both sides; GateSetups must be non-null
            // on this side.
            var isEqual = Identifier == other.Identifier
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

            // This check runs after the main chain, and the chain already required equal flags. So
            // a true result here means both groups have a reference gain, and those gains must
            // then lie within 1e-14. For example, 3.0 against 3.0 stays equal, while 3.0 against
            // 3.5 makes isEqual false.
            if(HasAReferenceGain && other.HasAReferenceGain)
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);

            return isEqual;
        }

        /// <summary>
        /// Keeps null away from SequenceEqual. Otherwise elements are compared pairwise with the
        /// element type's default comparer, so [A, B] against [B, A] is false.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side counts as a match, so a group with velocities
            // equals one with none.
            if (list1 == null || list1.Count == 0
                              || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                // Only the first entry in list2 with the same wave type is used. Later entries
                // with that wave type are never checked.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

                // A wave type missing from list2 is skipped, and entries found only in list2 are
                // never visited. For example, list1 holding wave types X and Y against list2
                // holding only X compares just the two X entries.
                if (velocity2 == null) continue;

                if (!velocity1.Equals(velocity2)) return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        /// <summary>
        /// Identifier is compared exactly in Equals, so equal groups always share this hash.
        /// </summary>
        public override int GetHashCode() => Identifier;

        /// <summary>
        /// This method allows to deep clone a context group.
        /// </summary>
        /// <param name="identifier">The new identifier of the cloned context group, can be left empty.</param>
        /// <returns>A deep clone of the context group.</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // The memberwise copy shares every reference with the original. Only the members
            // replaced below get new instances. ComplianceSetup and UncalibratedArea stay shared.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // With no argument the clone keeps the original's Identifier. Clone(7) gives the copy
            // Identifier 7 and leaves the original unchanged.
            if(identifier != null)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var contextSetup in ContextSetups)
                {
                    // TotalFocusingMethodContextSetup.Clone is memberwise, so each cloned context
                    // is a new object that still shares its SizingCurve with the original context.
                    var clonedContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(clonedContextSetup);
                }
            }
            // A null zone stays null. Otherwise the copied zone holds only doubles and is fully
            // independent.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // Wave types are enum values, so the new list makes the clone's wave types fully
            // independent.
            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new. The SoundVelocitySetup objects inside are the original's
            // instances, so changing one entry's TotalVelocity affects both groups.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            // Each gate is rebuilt field by field into a new BoxGateSetup, so gate edits on the
            // clone never reach the original. A null GateSetups stays null.
            clone.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            return clone;
        }
    }
}
