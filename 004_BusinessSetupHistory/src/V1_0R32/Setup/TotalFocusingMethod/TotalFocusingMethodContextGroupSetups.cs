/*
 * Stores the settings of one total focusing method group: its contexts, computation zone, pulser
 * and receiver lists, wave types, gains, sound velocities and a per-row gain map. It provides
 * equality and cloning. Equals combines three private helpers (ordered lists, gain maps and
 * velocities matched by wave type) with a reference-gain check that applies only when both sides
 * declare one. Clone starts from a memberwise copy and then replaces each list, the zone and the
 * gain-map rows, so the copy shares none of those containers with its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R32.Setup.Enums;



namespace BusinessSetupHistory.V1_0R32.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region Public fields

        public int Identifier;
        public double IndexOffset;
        /// <summary>
        /// None of the list fields has an initializer, so each is null until assigned, and both
        /// Equals and Clone check for null before using them.
        /// </summary>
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
        /// <summary>
        /// ReferenceGain takes part in equality only when both groups set HasAReferenceGain.
        /// </summary>
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        public bool TCGAIMEnabled;
        /// <summary>
        /// Each row is its own array and may be null; rows may differ in length.
        /// </summary>
        public List<double[]> TCGAIMGainMap;

        #endregion

        #region Public functions

        /// <summary>
        /// The list fields match when both are null or both hold equal sequences.
        /// List order matters for contexts, pulsers, receivers and wave types. ComputationZoneSetup
        /// may be null on either side.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            { return true; }

            // ReferenceGain is left out of this chain and handled just below.
            // FullMatrixCaptureSettingsIdentifier goes through object.Equals, which boxes both
            // ints and compares their values.
            bool areEqual = Identifier == other.Identifier &&
                            Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                            AreSameSequences(ContextSetups, other.ContextSetups) &&
                            object.Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                            object.Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                            AreSameSequences(Pulsers, other.Pulsers) &&
                            AreSameSequences(Receivers, other.Receivers) &&
                            RectificationType == other.RectificationType &&
                            AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                            AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                            InspectionTechnique == other.InspectionTechnique &&
                            Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                            Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)  &&
                            HasAReferenceGain == other.HasAReferenceGain &&
                            AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                            Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                            IsScattererDirectional == other.IsScattererDirectional &&
                            TCGAIMEnabled == other.TCGAIMEnabled &&
                            AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap);
            // HasAReferenceGain already has to match, so this branch runs only when both are true.
            // If both are false, ReferenceGain values of 3 and 5 still leave the groups equal. The
            // &= keeps any earlier false.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                areEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return areEqual;

        }

        /// <summary>
        /// Null and empty are different here: a null list against an empty one returns false.
        /// Elements compare in order with their default equality.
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
        /// Two null maps are equal, but one null map is not. Rows are compared in order, must have
        /// the same length, and use the default tolerance; two null rows are equal.
        /// </summary>
        private static bool AreSameGainMaps(IReadOnlyList<double[]> gainMap1, IReadOnlyList<double[]> gainMap2)
        {
            if (ReferenceEquals(gainMap1, gainMap2))
            {
                return true;
            }

            if (gainMap1 == null || gainMap2 == null || gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            for (int i = 0; i < gainMap1.Count; i++)
            {
                double[] row1 = gainMap1[i];
                double[] row2 = gainMap2[i];

                // A row shared by both maps needs no element check.
                if (ReferenceEquals(row1, row2))
                {
                    continue;
                }

                if (row1 == null || row2 == null || row1.Length != row2.Length)
                {
                    return false;
                }

                // Example: rows {1.0, 2.0} and {1.0, 2.5} have the same length but fail at j = 1.
                for (int j = 0; j < row1.Length; j++)
                {
                    if (!Comparison.AreApproximatelyEqual(row1[j], row2[j]))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// A null or empty list on either side counts as a match, whatever the other side holds.
        /// </summary>
        static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null ||  list1.Count == 0 ||
                list2 == null || list2.Count == 0)
            {
                return true;
            }

            // Only wave types present in both lists are compared. An entry in list1 with no
            // partner in list2 is skipped, and entries only in list2 are never visited. Example:
            // list1 holds wave types A and B and list2 holds only B, so only the B pair is
            // checked. If list2 repeats a wave type, its first entry is used.
            foreach (var velocity1 in list1)
            {
                // match with wave type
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

            // The exact runtime type is checked, so a derived instance never equals a base
            // instance through this overload.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Hashing only Identifier keeps equal groups hashing alike, because Equals requires
            // equal Identifiers.
            return Identifier;
        }

        #endregion

        #region Clone

        /// <summary>
        /// Passing an identifier renumbers the copy. With null, the copy keeps the source's
        /// Identifier.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone already copies every value field and every reference. The steps
            // below swap the references for fresh copies.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            { clone.Identifier = identifier.Value; }
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    // Each context is copied through its own Clone, so editing a cloned context
                    // leaves the source's context unchanged.
                    var cloneContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(cloneContextSetup);
                }
            }

            // The null-conditional call keeps a null zone null instead of throwing.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            { clone.Pulsers = new List<int>(Pulsers); }
            if (Receivers != null)
            { clone.Receivers = new List<int>(Receivers); }

            if (WaveTypesInTransmission != null)
            { clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission); }
            if (WaveTypesInReception != null)
            { clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception); }

            if (SoundVelocities != null)
            { clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities); }
            if (TCGAIMGainMap != null)
            { clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList(); }

            return clone;
        }
        #endregion

    }
}
