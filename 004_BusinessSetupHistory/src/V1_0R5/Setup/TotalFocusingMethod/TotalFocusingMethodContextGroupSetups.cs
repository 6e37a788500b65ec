/*
 * Gathers a group of total focusing method contexts at one scan and index offset, together with
 * its computation zone, the full matrix capture settings identifier and element lists,
 * rectification, wave types, inspection technique, gains, sound velocities and scatterer settings.
 * Equals compares these field by field, using AreSameSequences for ordered lists and
 * AreSameVelocities for the velocity list, and GetHashCode uses only the exactly compared
 * Identifier. Clone copies the group and its lists so the copy can be edited apart from the
 * source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R5.Setup.Enums;
using BaseUtil.Net.Extensions;

namespace BusinessSetupHistory.V1_0R5.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region Descriptors
        public int Identifier;
        public double IndexOffset;
        public double ScanOffset;

        #region Context
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        #endregion

        #region FullModalFilter
        /// <summary>
        /// May be null, in which case Equals needs null on the other side, and Clone keeps it null.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        #endregion

        #region FullMatrixCaptureTechnology
        public int FullMatrixCaptureSettingsIdentifier;
        public List<int> Pulsers;
        public List<int> Receivers;
        #endregion

        #region FullMatrixCaptureTotalFocusingMethodContextSetup
        public RectificationType RectificationType;
        public List<WaveType> WaveTypesInTransmission;
        public List<WaveType> WaveTypesInReception;

        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Equals compares ReferenceGain even when HasAReferenceGain is false, so an unused
        /// reference gain still has to match.
        /// </summary>
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;

        public List<SoundVelocitySetup> SoundVelocities;
        #endregion

        #region Scatterer
        public double ScattererAngle;
        public bool IsScattererDirectional;
        #endregion
        #endregion

        #region Public methods
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Every list except SoundVelocities matches when both are null or both hold equal
            // sequences. Contexts, elements and wave types are compared in
            // order. Velocities are matched by wave type in AreSameVelocities.
            return Identifier == other.Identifier
                   && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                   && Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset)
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
                   && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain)
                   && HasAReferenceGain == other.HasAReferenceGain
                   && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                   && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                   && IsScattererDirectional == other.IsScattererDirectional;
        }

        /// <summary>
        /// Two nulls match and a single null does not, which keeps SequenceEqual from throwing.
        /// Otherwise elements are compared in order with their default equality. Example: Pulsers
        /// {1, 2} and {2, 1} differ.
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
            // equals one without any if every other field agrees.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                // Each velocity in list1 is matched to the first entry in list2 with the same wave
                // type. A wave type missing from list2 is skipped, and entries held only in list2
                // are never visited. For example, if list1 holds two wave types and list2 holds
                // only the first, only that pair is compared.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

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

            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }
        #endregion

        /// <summary>
        /// A non-null identifier replaces the copy's Identifier, while null keeps the source's
        /// value.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies the value fields but, at first, only the references to the
            // lists and the zone. The steps below replace each non-null reference so that edits to
            // the copy's lists do not reach the source.
            var result = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
                result.Identifier = identifier.Value;

            //On clone toutes les structures de données
            if (ContextSetups != null)
            {
                result.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var contextSetup in ContextSetups)
                {
                    var clone = contextSetup.Clone();
                    result.ContextSetups.Add(clone);
                }
            }

            // The zone holds only doubles, so its Clone makes a full copy; a null zone stays null.
            result.ComputationZoneSetup = ComputationZoneSetup?.Clone();
            
            if (Pulsers != null)
                result.Pulsers = new List<int>(Pulsers);
            
            if (Receivers != null)
                result.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                result.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                result.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new: both groups still point to the same SoundVelocitySetup
            // objects, so changing a velocity's fields shows in both.
            if (SoundVelocities != null)
                result.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return result;
        }
    }
}
