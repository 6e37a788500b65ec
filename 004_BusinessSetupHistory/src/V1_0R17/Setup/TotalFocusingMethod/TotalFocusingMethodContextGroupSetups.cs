/*
 * Describes one total-focusing context group. It holds per-position contexts, a computation zone,
 * the pulsers and receivers, the wave types used in transmission and reception, gains and sound
 * velocities. FullMatrixCaptureSettingsIdentifier ties the group to an acquisition setting by
 * number. Equals compares every field except the reference gain, then adds the reference gain at a
 * 1e-14 tolerance only when both sides carry one. Sound velocities are matched by wave type rather
 * than by position. Clone builds a copy whose lists and contexts can be edited without touching
 * the source; an optional new Identifier lets the copy stand as a separate group.
 */
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R17.Setup.Enums;
using Math = BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R17.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Returned by GetHashCode. Equals requires this value to match, so equal groups always
        /// hash alike.
        /// </summary>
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
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;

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

            // Lists are compared in order and match when null on both sides; SoundVelocities is
            // handled separately by AreSameVelocities.
            var valuesAreTheSame = Identifier == other.Identifier
                                   && Math.Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                                   && AreSameSequences(ContextSetups, other.ContextSetups)
                                   && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                                   && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                                   && AreSameSequences(Pulsers, other.Pulsers)
                                   && AreSameSequences(Receivers, other.Receivers)
                                   && RectificationType == other.RectificationType
                                   && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                                   && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                                   && InspectionTechnique == other.InspectionTechnique
                                   && Math.Comparison.AreApproximatelyEqual(Gain, other.Gain)
                                   && HasAReferenceGain == other.HasAReferenceGain
                                   && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                                   && Math.Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                                   && IsScattererDirectional == other.IsScattererDirectional;

            // When only one side has a reference gain, the HasAReferenceGain check has already
            // made the result false. When neither side has one, ReferenceGain is ignored, so two
            // groups without a reference gain but with ReferenceGain values of 3 and 5 are still
            // equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                // We need to check directly because if value are very big approximation doesn't work.
                // For example: Approximation diff is 1.1920928955078125e-07 that means values
                // 12073740.000000 is same as 12073739.999999 but it's incorrect.
                // To avoid any issue in our precision, it is better to accept the risk
                valuesAreTheSame &= Math.Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return valuesAreTheSame;
        }

        /// <summary>
        /// Returns true when both sequences are null and false when exactly one is. Otherwise it
        /// compares element by element, in order, with the default equality of T. Equals uses it
        /// for the context, pulser, receiver and wave-type lists.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }

        // We only check if all velocity of list1 has same velocity of list2 because list2 could be changed with probe or material.
        // We want to keep sure than to change probe or material we need to create a new velocity setup
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side counts as a match, so a group with no velocities
            // equals a group with any velocities.
            if(list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            // For example, if list1 holds wave type A at 5900 and list2 holds only wave type B,
            // the lookup finds nothing, A is skipped, and the result is true. A false result comes
            // only from a wave type present in both lists with a different TotalVelocity.
            foreach(SoundVelocitySetup velocity in list1)
            {
                // FirstOrDefault takes the first entry of that wave type, so a later entry with
                // the same wave type in list2 is never compared. Entries found only in list2 are
                // not checked at all.
                SoundVelocitySetup otherVelocity = list2.FirstOrDefault(v => v.WaveType == velocity.WaveType);
                // SoundVelocitySetup.Equals compares TotalVelocity exactly rather than within a
                // tolerance.
                if(otherVelocity != null && !velocity.Equals(otherVelocity))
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

            // The runtime types must match exactly before the typed Equals runs.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            return Identifier;
        }

        /// <summary>
        /// Starts from a MemberwiseClone, then replaces each reference field that needs its own
        /// instance. Passing identifier overrides the copied Identifier, and omitting it keeps the
        /// source's value. A list that is null in the source stays null in the copy, because
        /// MemberwiseClone already copied the null.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var context = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier.HasValue)
            {
                context.Identifier = identifier.Value;
            }

            // Each context is cloned, so editing a copied context's offsets leaves the source
            // group untouched.
            if (ContextSetups != null)
            {
                context.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (TotalFocusingMethodContextSetup contextSetup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup copyContextSetup = contextSetup.Clone();
                    context.ContextSetups.Add(copyContextSetup);
                }
            }

            // A null zone stays null; otherwise the copy gets its own zone through the zone's
            // Clone.
            context.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // The pulser, receiver and wave-type lists hold values, so a new list separates their
            // contents from the source completely.
            if (Pulsers != null)
            {
                context.Pulsers = new List<int>(Pulsers);
            }

            if (Receivers != null)
            {
                context.Receivers = new List<int>(Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                context.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                context.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // Only the list is new. The SoundVelocitySetup objects are shared with the source,
                // so changing a velocity's fields affects both groups.
                context.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return context;
        }
    }
}
