/*
 * Gathers a group of total focusing method contexts together with the settings they share:
 * computation zone, capture settings identifier, pulsers and receivers, rectification, wave types,
 * inspection technique, gains, sound velocities, scatterer settings, a TCG gain map and compliance
 * settings. Equals walks every field, using private helpers that give sequences, sound velocities
 * and gain maps their own null rules. ReferenceGain is compared only when both groups have one.
 * GetHashCode uses Identifier alone. Clone builds a copy with its own lists and cloned contexts
 * and zone, and can give the copy a new identifier.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Enums;


namespace BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;

        public double IndexOffset;

        /// <summary>
        /// Clone copies each entry. Equals compares the entries in order with their own Equals,
        /// which includes their Identifier.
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
        
        public double ReferenceGain;
        
        public double SoftGain;

        public List<SoundVelocitySetup> SoundVelocities;

        public double ScattererAngle;

        public bool IsScattererDirectional;

        public bool TCGAIMEnabled;

        public List<double[]> TCGAIMGainMap;

        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// IndexOffset, Gain, SoftGain and ScattererAngle use the comparison without a tolerance
        /// argument. FullMatrixCaptureSettingsIdentifier goes through object.Equals, which boxes
        /// both ints and compares their values.
        /// </summary>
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

            // Lists compare in order. ContextSetups, Pulsers, Receivers, both wave-type lists and
            // ComplianceSetup match when null on both sides.
            bool value =
                Identifier.Equals(other.Identifier) &&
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
                IsScattererDirectional == other.IsScattererDirectional &&
                HasAReferenceGain == other.HasAReferenceGain &&
                AreSameVelocities(SoundVelocities, other.SoundVelocities)&&
                TCGAIMEnabled ==other.TCGAIMEnabled&&
                AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap) &&
                Equals(ComplianceSetup, other.ComplianceSetup);

            // HasAReferenceGain is already known to match here, so this only adds a check when
            // both are true. Two groups without a reference gain stay equal with ReferenceGain 3
            // and 7. This check uses 1e-14, unlike the other gains.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                value &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return value;
        }

        /// <summary>
        /// Two nulls match and one null does not. Otherwise items compare in order with the default
        /// comparer, so [1, 2] and [2, 1] differ.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(
            IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2
            )
        {
            // If either list is null or empty, no velocity is compared and the result is true.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }
            // Each velocity in list1 is paired with the first entry in list2 of the same WaveType,
            // and only paired entries are compared. Unpaired entries on either side are ignored,
            // so one entry of type A equals a list holding that same A entry plus an entry of type
            // B.
            foreach (SoundVelocitySetup velocity1 in list1)
            {
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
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

        private static bool AreSameGainMaps(
            IReadOnlyList<double[]> gainMap1,
            IReadOnlyList<double[]> gainMap2
        )
        {
            if (gainMap1 == null && gainMap2 == null)
            {
                return true;
            }

            if (gainMap1 == null && gainMap2 != null)
            {
                return false;
            }

            if (gainMap1 != null && gainMap2 == null)
            {
                return false;
            }

            // The maps need the same number of rows, and each row pair the same length, before any
            // value is compared. Rows [1, 2] and [1, 2, 0] differ even though the extra value is
            // zero.
            if (gainMap1.Count != gainMap2.Count)
            {
                return false;
            }

            for (int index = 0; index < gainMap1.Count; index++)
            {
                double[] element1 = gainMap1[index];
                double[] element2 = gainMap2[index];
                
                if (element1.Length != element2.Length)
                {
                    return false;
                }

                for (int i = 0; i < element1.Length; i++)
                {
                    // Values use the comparison without a tolerance argument, and the first
                    // mismatch ends the walk.
                    if (!Comparison.AreApproximatelyEqual(element1[i], element2[i]))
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            // Equals requires the same Identifier, so equal groups always share this hash, and the
            // approximate double comparisons cannot break that.
            return Identifier;
        }

        /// <summary>
        /// Starts from a memberwise copy, so value fields are copied and reference fields stay
        /// shared until replaced below. Clone(5) on a group with Identifier 2 gives a copy with
        /// Identifier 5, which then neither equals nor hashes like the original.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
            {
                clone.Identifier = (int)identifier;
            }

            // Each context is cloned memberwise and holds only value fields, so the copies keep
            // their identifiers and share nothing with the originals. A null list stays null from
            // the memberwise copy.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup cloneContextSetup = contextSetup.Clone();
                    clone.ContextSetups.Add(cloneContextSetup);
                }
            }
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // Pulsers, receivers and wave types are value-type lists, so a new list is enough for
            // an independent copy.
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

            // The list is new, but its SoundVelocitySetup items are shared. ComplianceSetup also
            // stays shared with the original.
            if (SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            if (TCGAIMGainMap != null)
            {
                // Each row array is cloned, so the copy's gain values can change without touching
                // the original. A null row stays null.
                clone.TCGAIMGainMap = TCGAIMGainMap.Select(row => (double[])row?.Clone()).ToList();
            }

            return clone;
        }
    }
}
