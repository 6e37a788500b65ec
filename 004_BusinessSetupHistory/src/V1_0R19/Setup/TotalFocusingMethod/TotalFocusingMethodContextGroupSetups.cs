using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R19.Setup.Enums;

namespace BusinessSetupHistory.V1_0R19.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Value-compared group of total focusing method contexts. Equality compares every list in
    /// order, and the hash uses only Identifier.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>A numerical value that is good to identify the setup context groups in a collection.</summary>
        /// <seealso cref="Int32"/>
        public int Identifier;

        /// <summary>The amount of translation in millimeter of the transducer origin point along the index axis.</summary>
        /// <seealso cref="Double"/>
        public double IndexOffset;

        /// <summary>A collection of the setup details those identify clearly the beam aiming in the given setup hierarchy.</summary>
        /// <seealso cref="List"/>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>The setup details those identify clearly the setup hierarchy defining the inspection method behavior.</summary>
        /// <seealso cref="TotalFocusingMethodComputationZoneSetup"/>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>Identifier of the full matrix capture from which the total focusing method data will be computed.</summary>
        /// <seealso cref="Int32"/>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>A collection of the numerical value identifying the used pulsers on the total focusing method.</summary>
        /// <seealso cref="List"/>
        public List<int> Pulsers;

        /// <summary>A collection of the numerical value identifying the used receivers on the total focusing method.</summary>
        /// <seealso cref="List"/>
        public List<int> Receivers;

        /// <summary>The value giving the rectification to use on the inspection.</summary>
        /// <seealso cref="RectificationType"/>
        public RectificationType RectificationType;

        /// <summary>The value giving the inspection technique to use on the inspection.</summary>
        /// <seealso cref="TotalFocusingMethodInspectionTechnique"/>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>The value giving the gain in decibels to apply on acquisition echoes.</summary>
        /// <seealso cref="Double"/>
        public double Gain;

        /// <summary>Flag that indicates whether there is a reference gain to use on the inspection.</summary>
        /// <seealso cref="Boolean"/>
        public bool HasAReferenceGain;

        /// <summary>The value giving the reference gain in decibels to apply on acquisition echoes.</summary>
        /// <seealso cref="Double"/>
        public double ReferenceGain;

        /// <summary>The value giving the soft gain in decibels to apply on the total focusing method echoes.</summary>
        /// <seealso cref="Double"/>
        public double SoftGain;

        /// <summary>The scatter shot's angle.</summary>
        /// <seealso cref="Double"/>
        public double ScattererAngle;

        /// <summary>Flag that indicates whether the scatter shot is directional or not.</summary>
        /// <seealso cref="bool"/>
        public bool IsScattererDirectional;

        /// <summary>A collection of the type of the waves in transmission (automatically deduced from compatible emitter element settings).</summary>
        /// <seealso cref="List"/>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>A collection of the type of the waves in reception (automatically deduced from compatible receiver element settings).</summary>
        /// <seealso cref="List"/>
        public List<WaveType> WaveTypesInReception;

        /// <summary>A collection of the velocities for waves, defining the waves setups to use on the total focusing method.</summary>
        /// <seealso cref="List"/>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Every list except SoundVelocities matches when both are null or both hold equal
        /// sequences. Doubles compare with the library's default tolerance.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if( other == null ) return false;
            if( ReferenceEquals(this, other) ) return true;
            // Pulsers, Receivers, wave types and ContextSetups compare position by position, so
            // the same items in another order are not equal.
            var equals = this.Identifier == other.Identifier
                         && Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset)
                         && AreSameSequences(this.ContextSetups, other.ContextSetups)
                         && Equals(this.ComputationZoneSetup, other.ComputationZoneSetup)
                         && Equals(this.FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                         && AreSameSequences(this.Pulsers, other.Pulsers)
                         && AreSameSequences(this.Receivers, other.Receivers)
                         && this.RectificationType == other.RectificationType
                         && AreSameSequences(this.WaveTypesInTransmission, other.WaveTypesInTransmission)
                         && AreSameSequences(this.WaveTypesInReception, other.WaveTypesInReception)
                         && this.InspectionTechnique == other.InspectionTechnique
                         && Comparison.AreApproximatelyEqual(this.Gain, other.Gain)
                         && Comparison.AreApproximatelyEqual(this.SoftGain, other.SoftGain)
                         && Comparison.AreApproximatelyEqual(this.ScattererAngle, other.ScattererAngle)
                         && this.IsScattererDirectional == other.IsScattererDirectional
                         && this.HasAReferenceGain == other.HasAReferenceGain
                         && AreSameVelocities(this.SoundVelocities, other.SoundVelocities);

            // ReferenceGain counts only when both sides have a reference gain. If both flags are
            // false, differing ReferenceGain values still compare equal.
            if( HasAReferenceGain && other.HasAReferenceGain )
                equals &= Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, 1E-14);

            return equals;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if( first == null || second == null ) return first == null && second == null;

            return first.SequenceEqual(second);
        }

        /// <summary>
        /// Compares velocities matched by wave type rather than by position.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side makes the velocities count as equal, whatever
            // the other list holds.
            if( list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0 ) return true;

            foreach( SoundVelocitySetup velocity1 in list1 )
            {
                // Only the first entry of list2 with the same wave type is used. A wave type found
                // only in list1 is skipped, not treated as a mismatch.
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => { return v.WaveType == velocity1.WaveType; });
                if( velocity2 == null ) continue;

                if( !velocity1.Equals(velocity2) )
                    return false;
            }

            return true;
        }

        public override bool Equals(object obj)
        {
            if( obj == null ) return false;
            if( ReferenceEquals(this, obj) ) return true;
            // An exact type match is required, so a derived instance never equals a base instance.
            if( obj.GetType() != this.GetType() ) return false;
            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Equal groups always share Identifier, so hashing on it alone stays consistent with the
        /// approximate comparisons in Equals.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return this.Identifier;
            }
        }

        /// <summary>
        /// Copies the group. A non-null identifier replaces the copy's Identifier, for example
        /// Clone(7) gives Identifier 7 and keeps every other value.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // Copies all value fields. Each list and the zone are then replaced below so the copy
            // doesn't share them with the source.
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;
            if (identifier != null)
                clone.Identifier = identifier.Value;
            
            // A null list stays null in the copy, carried over by the memberwise copy.
            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var setup in ContextSetups)
                {
                    // Each context is cloned, so editing a context in the copy leaves the source
                    // unchanged.
                    TotalFocusingMethodContextSetup cloneSetup = setup.Clone();
                    clone.ContextSetups.Add(cloneSetup);
                }
            }
            clone.ComputationZoneSetup = this.ComputationZoneSetup?.Clone();
            if (Pulsers != null)
                clone.Pulsers = new List<int>(this.Pulsers);
            if (Receivers != null)
                clone.Receivers = new List<int>(this.Receivers);
            if (WaveTypesInTransmission != null)
                clone.WaveTypesInTransmission = new List<WaveType>(this.WaveTypesInTransmission);
            if (WaveTypesInReception != null)
                clone.WaveTypesInReception = new List<WaveType>(this.WaveTypesInReception);
            // The list is new, but its SoundVelocitySetup items are the same objects as in the
            // source.
            if (SoundVelocities != null)
                clone.SoundVelocities = new List<SoundVelocitySetup>(this.SoundVelocities);
            
            return clone;
        }
    }
}
