/*
 * Holds a total focusing method context group: its contexts, computation zone, pulser and receiver
 * lists, wave types, gains, sound velocities and scatterer settings. Equals compares members in a
 * fixed order. It uses AreSameSequences for ordered lists that may be null, and AreSameVelocities
 * for a looser match of velocities by wave type. It weighs ReferenceGain only when both sides
 * declare one. The hash code is the Identifier alone, which equal groups always share. Clone gives
 * a copy whose lists can change without touching the source, optionally under a new Identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R29.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Group of total focusing method contexts sharing one capture configuration. Equality is by
    /// value with float tolerances.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// This is also the hash code, and Clone can replace it.
        /// </summary>
        public int Identifier;
        public double IndexOffset;              // mm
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
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;              // deg
        public bool IsScattererDirectional;
        public bool TCGAIMEnabled;

        /// <summary>
        /// Two null list fields match, and a null list never matches a set one. Lists compare in
        /// order, so the same pulsers in another order are not equal.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Comparison short-circuits at the first difference. ReferenceGain is left out here
            // and handled after this expression.
            bool areEquals = Identifier == other.Identifier
                             && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                             && AreSameSequences(ContextSetups, other.ContextSetups)
                             && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                             && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                             && AreSameSequences(Pulsers, other.Pulsers)
                             && AreSameSequences(Receivers, other.Receivers)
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
                             && TCGAIMEnabled == other.TCGAIMEnabled;

            // When both flags are false, ReferenceGain is ignored: groups with ReferenceGain 3 and
            // 7 and no reference gain still match. When only one flag is set, the
            // HasAReferenceGain check above has already made the result false.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // Gain definition have a really bad precision.
                areEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }
            return areEquals;
        }

        /// <summary>
        /// Generic over the item type, so the context, int and wave type lists all share one null
        /// rule. Items compare through the default equality comparer of their type.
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
            // A null or empty list on either side counts as a match, whatever the other side
            // holds.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            // Each velocity in list1 is paired with the first entry in list2 that has the same
            // wave type. A wave type missing from list2 is skipped, and entries found only in
            // list2 are never checked. For example, a list1 with velocities for two wave types and
            // a list2 with an equal entry for only the first wave type give true.
            foreach (SoundVelocitySetup velocity1 in list1)
            {
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // The exact type check means an instance of a derived class never equals a base
            // instance here, even with the same values.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }

        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field, including list references. Each list below is
            // therefore replaced so the clone stops sharing it with the source; null lists stay
            // null.
            var clone = (TotalFocusingMethodContextGroupSetups) MemberwiseClone();

            // Clone(7) yields a copy with Identifier 7; Clone() keeps the source's Identifier.
            if (identifier.HasValue)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context is cloned too, so the clone's contexts are separate objects from
                // the source's.
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup contextSetupCopy = contextSetup.Clone();
                    clone.ContextSetups.Add(contextSetupCopy);
                }
            }

            // A null zone stays null; otherwise the zone's own Clone decides how deep the copy
            // goes.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                clone.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                clone.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<Enums.WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<Enums.WaveType>(WaveTypesInReception);

            // The list is new but holds the same SoundVelocitySetup objects, so changing a
            // velocity entry in place affects both groups.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return clone;
        }
    }
}
