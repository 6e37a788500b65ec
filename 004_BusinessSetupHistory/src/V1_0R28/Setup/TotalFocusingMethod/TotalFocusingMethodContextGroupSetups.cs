/*
 * Holds one TFM context group: its contexts, computation zone, element lists, wave types, gains,
 * sound velocities and scatterer options, with value equality and a cloning method. Equals
 * compares most fields directly. It uses AreSameSequences for the ordered lists and
 * AreSameVelocities for velocities matched by wave type, and it compares ReferenceGain only when
 * both sides have one. Clone copies the object and then gives the copy its own lists, contexts and
 * zone, so adding or removing items in the copy leaves the original's collections unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R28.Setup.Enums;

namespace BusinessSetupHistory.V1_0R28.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;

        public double IndexOffset;

        /// <summary>
        /// ContextSetups, the element lists, the wave-type lists and SoundVelocities have no
        /// initializer and may be null. Equals and Clone both allow for that.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        public int FullMatrixCaptureSettingsIdentifier;

        public List<int> Pulsers;

        public List<int> Receivers;

        public RectificationType RectificationType;

        public List<WaveType> WaveTypesInTransmission;

        public List<WaveType> WaveTypesInReception;

        // TFM section
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        public double Gain;

        /// <summary>
        /// When this flag is false on both sides, Equals ignores ReferenceGain.
        /// </summary>
        public bool HasAReferenceGain;

        public double ReferenceGain;

        public double SoftGain;

        public List<SoundVelocitySetup> SoundVelocities;

        //0 = omni ;  not reflectors = omni ;  10 =  60°; 20 = 50°
        public double ScattererAngle;

        public bool IsScattererDirectional;

        public bool TCGAIMEnabled;

        /// <summary>
        /// Identifier and FullMatrixCaptureSettingsIdentifier compare exactly, and the remaining
        /// doubles use Comparison.AreApproximatelyEqual with its default tolerance.
        /// ComputationZoneSetup goes through static object.Equals, so two null zones match and one
        /// null fails.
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

            // Lists compare in order. ReferenceGain is left out here and checked below.
            bool equals = Identifier == other.Identifier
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
                // vel
                && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                && IsScattererDirectional == other.IsScattererDirectional
                && TCGAIMEnabled == other.TCGAIMEnabled;
            ;

            // HasAReferenceGain has already had to match, so this runs only when both groups have
            // a reference gain. &= keeps an earlier false result false. With both flags true, 12.0
            // against 12.5 makes the groups unequal, while with both flags false those values may
            // differ freely.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, epsilon: 0.00000000000001);
            }

            return equals;
        }

        /// <summary>
        /// Two nulls match and one null fails. Otherwise order matters, so pulsers [1, 2] and [2,
        /// 1] differ.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        // separate function because the wave types may not be in the same order
        private static bool AreSameVelocities(System.Collections.Generic.IReadOnlyList<SoundVelocitySetup> list1
                                              , System.Collections.Generic.IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side counts as a match, whatever the other side
            // holds.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            // Each velocity in list1 is looked up by wave type in list2. A wave type absent from
            // list2 is skipped, and entries found only in list2 are never checked. One type at
            // 5900 against a list2 holding another type at 3230 and that type at 5900 matches, but
            // that type at 5920 does not.
            foreach (SoundVelocitySetup velocity1 in list1)
            {
                // FirstOrDefault takes the first match, so if list2 holds the same wave type
                // twice, only its first entry is compared.
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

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

        /// <summary>
        /// Identifier is compared exactly, so equal groups share this hash. Cloning with a new
        /// identifier gives the copy a different hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }

        /// <summary>
        /// Without an identifier argument, the clone keeps the original's Identifier.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies scalars and references alike. The steps below then replace
            // each non-null reference field, so the copy owns its collections, while null fields
            // stay null.
            TotalFocusingMethodContextGroupSetups clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }


            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    // Each context is cloned, and its fields are all value types, so the cloned
                    // contexts are fully independent.
                    TotalFocusingMethodContextSetup contextClone = contextSetup.Clone();
                    clone.ContextSetups.Add(contextClone);
                }
            }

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
                // original, so changing a velocity's fields affects both groups.
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
