using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R27.Setup.Enums;

namespace BusinessSetupHistory.V1_0R27.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Total focusing method context group
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Index offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the context setups
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Gets or sets the computation zone setup
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Gets or sets the FMC setup identifier of the TFM context
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Gets or sets the pulsers involved in the TFM context
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Gets or sets the receivers involved in the TFM context
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Gets or sets the rectification type of the TFM context
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Gets or sets the wave types involved in transmission of the TFM context
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Gets or sets the wave types involved in reception of the TFM context
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Gets or sets the inspection technique
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gets or sets the gain
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets or sets the Reference gain
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// Gets or sets the sound velocities
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Gets or sets the scatterer angle
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Gets or sets if the scatterer is directional
        /// </summary>
        public bool IsScattererDirectional ;

        /// <summary>
        /// Gets or sets if the IM is TCG or not
        /// </summary>
        public bool TCGAIMEnabled;

        /// <summary>
        /// Equality mixes exact, tolerant and lenient rules. Scalars use Comparison's default
        /// tolerance, and sound velocities use the lenient AreSameVelocities below.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                // As the reference is the same, we already know the 2 objects are equal
                return true;
            }

            // ContextSetups, Pulsers, Receivers and both wave type lists match when both are null
            // or both hold equal sequences, in order.
            // ComputationZoneSetup goes through the static Equals, so null on either side is
            // tolerated.
            bool comparison = (Identifier == other.Identifier)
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

            // HasAReferenceGain must already be equal, so ReferenceGain only counts when both
            // flags are set. With both flags false, leftover ReferenceGain values are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // ReferenceGain uses the tight 1E-14 epsilon rather than the default tolerance
                // used for Gain and SoftGain.
                comparison &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, epsilon: 1E-14);
            }

            return comparison;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1,
                                              IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side counts as a match, so a group without velocities
            // equals any group that has them.
            if (list1 is null || list1.Count == 0 || list2 is null || list2.Count == 0)
            {
                return true;
            }

            // Only wave types present in both lists are compared, and the check runs in one
            // direction. For example, with list1 holding two wave types and list2 only the first,
            // only that first one is checked. Entries found only in list2 are never visited.
            foreach (var velocity1 in list1)
            {
                // If list2 holds the same wave type more than once, only its first entry is used.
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
            // Identifier is compared exactly in Equals, so equal groups share a hash.
            return Identifier;
        }

        /// <summary>
        /// Returns a copy whose lists, contexts and zone are separate from the source. Passing an
        /// identifier renumbers the copy, and passing null keeps the source's Identifier.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value fields and the references. The steps below replace
            // the reference fields so that edits to the clone do not reach the source.
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            // A null list stays null on the clone, while a non-null one is rebuilt from clones of
            // each context.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var context in ContextSetups)
                {
                    var contextClone = context.Clone();
                    clone.ContextSetups.Add(contextClone);
                }
            }

            // The zone holds only doubles, so its Clone fully detaches it; a null zone stays null.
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

            // Only the list itself is renewed here; its entries are added as they are, with no
            // Clone call.
            if (SoundVelocities != null)
            {
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return clone;
        }
    }
}
