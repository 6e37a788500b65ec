/*
 * Describes one group of total focusing method contexts: its contexts and computation zone, the
 * pulser and receiver element lists, wave types, gains, sound velocities, scatterer options, a
 * TCGAIM gain map and a compliance setup. Equals combines exact checks and tolerance checks with
 * helper comparisons for the plain lists, for the velocities matched by wave type, and for the
 * jagged gain map. Clone builds a copy whose lists, contexts, zone and gain map rows can be
 * changed without touching the source, optionally under a new Identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R37.Setup.Enums;

namespace BusinessSetupHistory.V1_0R37.Setup.TotalFocusingMethod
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
        public bool TCGAIMEnabled;
        /// <summary>
        /// Jagged: rows may differ in length within one map, but each row must match the length of
        /// the row at the same index in the other map.
        /// </summary>
        public List<double[]> TCGAIMGainMap;
        public ComplianceSetup ComplianceSetup;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Every list compared in sequence, and ComplianceSetup, match when null on both
            // sides.
            var areEqual = Identifier.Equals(other.Identifier) &&
                   Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                   AreSameSequences(ContextSetups, other.ContextSetups) &&
                   Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                   Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                   AreSameSequences(Pulsers, other.Pulsers) &&
                   AreSameSequences(Receivers, other.Receivers) &&
                   RectificationType.Equals(other.RectificationType) &&
                   AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                   AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                   InspectionTechnique.Equals(other.InspectionTechnique) &&
                   Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                   Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                   Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                   IsScattererDirectional.Equals(other.IsScattererDirectional) &&
                   HasAReferenceGain.Equals(other.HasAReferenceGain) &&
                   AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                   TCGAIMEnabled.Equals(other.TCGAIMEnabled) &&
                   AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap) &&
                   Equals(ComplianceSetup, other.ComplianceSetup);

            // ReferenceGain only counts when both groups have one. With both flags true, 3.0
            // against 4.0 makes the groups unequal; with both flags false the same pair is
            // ignored. A mismatch between the flags has already failed above.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // Uses the tight 1e-14 tolerance, whereas the other gains use the helper's
                // default.
                areEqual = areEqual && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }
            
            return areEqual;
        }

        /// <summary>
        /// Null on both sides matches and null on one side fails. Otherwise the elements are
        /// compared in order with the default equality comparer, which uses each type's
        /// IEquatable&lt;T&gt;.Equals where one exists.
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
            // A null or empty list on either side matches anything, so a group with no velocities
            // equals one that has some, provided everything else matches.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            // Only list1 drives the loop. Each velocity is paired with the first entry in list2
            // that has the same wave type and is compared exactly; a wave type missing from list2
            // is skipped, and entries present only in list2 are never checked. For example, [X at
            // 3200, Y at 5900] against [X at 3200] is equal in either argument order.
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
            // Row counts must match before any row is walked. After that, each pair of rows must
            // have the same length and every element must agree within the helper's default
            // tolerance, so a 2x3 map never equals a 2x4 map.
            if (gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            for (var i = 0; i < gainMap1.Count; i++)
            {
                var linearGains1 = gainMap1[i];
                var linearGains2 = gainMap2[i];  

                if (linearGains1.Length != linearGains2.Length)
                {
                    return false;
                }  

                for (var s = 0; s < linearGains1.Length; s++)
                {
                    if (!Comparison.AreApproximatelyEqual(linearGains1[s], linearGains2[s]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }  

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if (ReferenceEquals(this, obj)) { return true; }
            if (obj.GetType() != GetType()) { return false; }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            // Only Identifier is hashed, and Equals compares it exactly, so equal groups share a
            // hash.
            return Identifier;
        }

        /// <summary>
        /// Passing an identifier gives the copy that Identifier; leaving it null keeps the
        /// source's.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value fields and, at first, shares every reference. The
            // steps below replace the lists and objects that must be independent. A null source
            // list stays null, because the copy already holds null.
            var clonedContextGroup = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clonedContextGroup.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clonedContextGroup.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var contextSetup in ContextSetups)
                {
                    // Each context is cloned with its own MemberwiseClone, which copies all of its
                    // value fields, so edits to a cloned context leave the source untouched.
                    var clonedContext = contextSetup.Clone();
                    clonedContextGroup.ContextSetups.Add(clonedContext);
                }
            }

            clonedContextGroup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // The new lists hold value-typed elements, so the copy's pulser, receiver and wave
            // type lists are fully independent.
            if (Pulsers != null)
            {
                clonedContextGroup.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                clonedContextGroup.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                clonedContextGroup.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clonedContextGroup.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            // This is a new list, but the SoundVelocitySetup objects in it are shared with the
            // source, so editing one changes both groups. ComplianceSetup is also shared, because
            // MemberwiseClone copies only its reference.
            if (SoundVelocities != null)
            {
                clonedContextGroup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            if (TCGAIMGainMap != null)
            {
                // Each row array is cloned so gains can be edited per copy; a null row stays null
                // through the null-conditional operator.
                clonedContextGroup.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
            }

            return clonedContextGroup;
        }
    }
}
