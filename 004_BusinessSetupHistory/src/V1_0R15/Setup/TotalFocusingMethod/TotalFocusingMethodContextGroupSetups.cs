/*
 * Holds the settings of one TFM context group and gives it value equality and a copy. Equals
 * compares scalars exactly or through Comparison.AreApproximatelyEqual, list fields in order
 * through AreSameSequences, and sound velocities through AreSameVelocities, which pairs entries by
 * wave type. ReferenceGain joins the check only when both sides flag it. Clone starts from a
 * memberwise copy, so value fields carry over, then replaces each non-null list with a new one and
 * asks the contexts and the computation zone for their own clones.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R15.Setup.Enums;

namespace BusinessSetupHistory.V1_0R15.Setup.TotalFocusingMethod
{
    /// <summary>
    ///     Represents TotalFocusingMethod ContextGroup's setup.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region Fields

        /// <summary>
        /// Also serves as the whole hash code, and Clone can overwrite it in the copy.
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
        /// <summary>
        /// Decides whether ReferenceGain takes part in Equals; it is ignored unless both groups set
        /// this flag.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;
        /// <summary>
        /// Compared by wave type rather than position, and skipped in Equals when either side is
        /// null or empty.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;
        public double ScattererAngle;
        public bool IsScattererDirectional;
        #endregion

        #region Methods

        /// <inheritdoc />
        /// <summary>
        ///     Determines whether TFM's ContextGroupSetups object are equal to another one.
        /// </summary>
        /// <param name="other">The other ContextGroupSetups object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            // Equality is by value over every field.
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // The list fields match when both are null or both hold equal sequences. The order of
            // entries matters.
            var areSameSetup = Identifier == other.Identifier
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
                               && Comparison.AreApproximatelyEqual(Gain,other.Gain)
                               && HasAReferenceGain == other.HasAReferenceGain
                               && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                               && Comparison.AreApproximatelyEqual(ScattererAngle,other.ScattererAngle)
                               && IsScattererDirectional == other.IsScattererDirectional;

            // A mismatched flag already failed the check above, so this only adds ReferenceGain
            // when both are set. Two groups with the flag false and reference gains 3.0 and 7.5
            // are equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
                areSameSetup &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);

            return areSameSetup;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                // Both null is a match and one null is not, so an empty list and a null list
                // differ.
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }
        private static bool AreSameVelocities(
            IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A missing or empty list on either side matches anything, so a group without
            // velocities equals one with them.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                // Each entry is paired with the first list2 entry of the same wave type; entries
                // with no partner, and entries only in list2, are not checked. A list1 holding one
                // entry of wave type A, against a list2 holding an equal A entry plus a B entry,
                // returns true.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                    return false;
            }

            return true;
        }

        /// <inheritdoc />
        /// <summary>
        ///     Determines whether TFM's ContextGroupSetups are equal to another object.
        /// </summary>
        /// <param name="obj">The other object.</param>
        /// <returns>true if equal, false otherwise</returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // The runtime types must match exactly, so a derived instance never equals a base
            // instance through this overload.
            if (obj.GetType() != GetType())
                return false;
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <inheritdoc />
        /// <summary>
        ///     Returns the hash code for TFM ContextGroupSetups.
        /// </summary>
        /// <returns> The hash code</returns>
        public override int GetHashCode()
        {
            // Equal groups always share Identifier, so hashing only it agrees with Equals while
            // ignoring the tolerance-compared doubles.
            return Identifier;
        }

        /// <summary>
        ///     Clones the TFM context group setups.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>A new cloned context group setup.</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // A shallow copy: value fields arrive as they are, and each reference field still
            // points at the source's object until it is replaced below.
            var newGroup = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // With no identifier, the clone keeps the source's Identifier.
            if (identifier != null)
                newGroup.Identifier = (int)identifier;

            if (ContextSetups != null)
            {
                newGroup.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    // Each context is cloned with its own memberwise Clone, so the two groups do
                    // not share context objects.
                    var newContextSetup = contextSetup.Clone();
                    newGroup.ContextSetups.Add(newContextSetup);
                }
            }

            newGroup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                newGroup.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                newGroup.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                newGroup.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                newGroup.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new; its SoundVelocitySetup entries are the same objects as in the
            // source.
            if (SoundVelocities != null)
                newGroup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return newGroup;
        }
        #endregion
    }
}
