/*
 * Holds one TFM context group: its contexts, computation zone, capture-settings id, element lists,
 * wave types, gains, velocities and scatterer settings. Equals combines exact, approximate and
 * null-aware sequence checks, with looser rules for velocities and the reference gain. GetHashCode
 * uses only the identifier. Clone returns a copy whose lists can be changed without touching the
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R24.Setup.Enums;

namespace BusinessSetupHistory.V1_0R24.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One TFM context group. List members are compared in order.
    /// </summary>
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
        /// <summary>
        /// Controls the ReferenceGain check in Equals: the stored ReferenceGain is compared only
        /// when both groups set this flag.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Every list except SoundVelocities matches when both are null or both hold equal
            // sequences.
            var result = Identifier == other.Identifier
                   && IndexOffset.AreApproximatelyEqual(other.IndexOffset)
                   && AreSameSequences(ContextSetups, other.ContextSetups)
                   && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                   && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                   && AreSameSequences(Pulsers, other.Pulsers)
                   && AreSameSequences(Receivers, other.Receivers)
                   && RectificationType == other.RectificationType
                   && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                   && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                   && InspectionTechnique == other.InspectionTechnique
                   && Gain.AreApproximatelyEqual(other.Gain)
                   && SoftGain.AreApproximatelyEqual(other.SoftGain)
                   && HasAReferenceGain == other.HasAReferenceGain 
                   && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                   && ScattererAngle.AreApproximatelyEqual(other.ScattererAngle)
                   && IsScattererDirectional == other.IsScattererDirectional;

            // The flags already had to match above, so this branch covers two groups that both
            // have a reference gain. When both flags are false, differing ReferenceGain values
            // such as 3 and 5 are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                result = result && ReferenceGain.AreApproximatelyEqual(other.ReferenceGain, 0.00000000000001);
            }

            return result;
        }

        /// <summary>
        /// Both null gives true and one null gives false; otherwise the lists are compared
        /// element-wise in order with the element type's default equality.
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
        /// Compares velocities by wave type rather than by position, and treats a missing side as a
        /// match.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side makes the lists match, so a group without
            // velocities equals any other group on this point.
            if (list1 == null || list1.Count == 0)
            {
                return true;
            }

            if (list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Only the first entry in list2 with the same wave type is checked, and a type
                // missing from list2 is skipped. For example, [(type 1, 5900)] against [(type 1,
                // 5900), (type 2, 3200)] matches, while [(type 1, 5900)] against [(type 1, 5950)]
                // does not.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null)
                {
                    // Calls SoundVelocitySetup.Equals, so paired velocities must match exactly.
                    if (!velocity1.Equals(velocity2))
                        return false;
                }
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if (obj is null)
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
            // Identifier is compared exactly in Equals, so equal groups share this hash.
            return Identifier;
        }

        /// <summary>
        /// Makes a copy that owns new lists. When identifier is given it replaces the copied
        /// Identifier; null keeps the original value.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every scalar and every reference. The steps below replace the
            // shared references, and lists that are null stay null.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    // Each context is cloned through its own Clone, so the copy's contexts are
                    // separate objects.
                    var newCs = contextSetup.Clone();
                    clone.ContextSetups.Add(newCs);
                }
            }

            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                clone.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                clone.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new: the SoundVelocitySetup objects inside are the same instances
            // as in the source, so changing one of them changes both groups.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return clone;
        }
    }
}
