/*
 * Describes one total focusing context group: its contexts, computation zone, elements, wave
 * types, gains, sound velocities and scatterer settings, plus the identifier of the capture
 * settings it uses. Equals compares most fields exactly or within the AreApproximatelyEqual
 * tolerance, with two looser rules. The reference gain counts only when both groups have one, and
 * sound velocities are matched by wave type and ignored when either list is empty. Clone builds a
 * copy whose lists and computation zone are new objects, optionally under a new identifier.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R31.Setup.Enums;
using System.Linq;

namespace BusinessSetupHistory.V1_0R31.Setup.TotalFocusingMethod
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

            // Lists compare in order, and every list other than SoundVelocities also matches when
            // null on both sides.
            var areEqual = Identifier == other.Identifier &&
                           IndexOffset.AreApproximatelyEqual(other.IndexOffset) &&
                           AreSameSequences(ContextSetups, other.ContextSetups) &&
                           Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                           FullMatrixCaptureSettingsIdentifier.Equals(other.FullMatrixCaptureSettingsIdentifier) &&
                           AreSameSequences(Pulsers, other.Pulsers) &&
                           AreSameSequences(Receivers, other.Receivers) &&
                           RectificationType.Equals(other.RectificationType) &&
                           AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                           AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                           InspectionTechnique.Equals(other.InspectionTechnique) &&
                           Gain.AreApproximatelyEqual(other.Gain) &&
                           SoftGain.AreApproximatelyEqual(other.SoftGain) &&
                           HasAReferenceGain.Equals(other.HasAReferenceGain) &&
                           AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                           ScattererAngle.AreApproximatelyEqual(other.ScattererAngle) &&
                           IsScattererDirectional.Equals(other.IsScattererDirectional) &&
                           TCGAIMEnabled == other.TCGAIMEnabled;

            // HasAReferenceGain must already match above, so this step applies when both groups
            // have a reference gain. When neither has one, any leftover ReferenceGain values are
            // ignored. Example: both flags true with 12.0 and 15.0 makes the groups differ.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                areEqual &= ReferenceGain.AreApproximatelyEqual(other.ReferenceGain);
            }

            return areEqual;
        }

        /// <summary>
        /// Two null sequences match, and one null against a set sequence does not. Otherwise items
        /// are compared in order with the default equality, which for the setup types is their
        /// IEquatable Equals.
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
        /// Looser than a sequence check: a null or empty list on either side matches anything. Each
        /// velocity in list1 is compared only with the first velocity of the same wave type in
        /// list2, and wave types present on just one side are ignored. Example: list1 holds type A
        /// at 5900 and type B at 3200, while list2 holds only type A at 5900; the result is true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if(list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach(var velocity1 in list1)
            {
                // FirstOrDefault yields null when list2 has no velocity of this wave type, and the
                // check below lets that pass. A found velocity must then match exactly, because
                // SoundVelocitySetup compares TotalVelocity without tolerance.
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

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Identifier must match for Equals to succeed, so equal groups always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }

        /// <summary>
        /// MemberwiseClone copies the value fields and the references. The steps below replace each
        /// non-null list and the computation zone with new objects, so editing the clone's lists
        /// leaves the source untouched. Contexts are cloned one by one, while the new
        /// SoundVelocities list still holds the same SoundVelocitySetup instances.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var clone = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            // A null identifier keeps the source's value. Passing one gives the copy its own
            // Identifier, which then changes both Equals and the hash.
            if (identifier != null)
                clone.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetupToAdd in ContextSetups.Select(contextSetupItem => contextSetupItem.Clone()))
                    clone.ContextSetups.Add(contextSetupToAdd);
            }

            // The null-conditional call leaves the clone's zone null when the source has none;
            // otherwise the clone gets its own copy of the zone.
            clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();
            if (Pulsers != null)
                clone.Pulsers = new List<int>(Pulsers);
            if (Receivers != null)
                clone.Receivers = new List<int>(Receivers);
            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);        
            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);  
            if(SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return clone;
        }
    }
}
