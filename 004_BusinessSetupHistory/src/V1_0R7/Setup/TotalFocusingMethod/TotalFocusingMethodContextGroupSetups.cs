namespace BusinessSetupHistory.V1_0R7.Setup.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;

    using BusinessSetupHistory.V1_0R7.Setup.Enums;

    /// <summary>
    /// Class describing a TotalFocusingMethod context group setups
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// TotalFocusingMethod context group identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// TotalFocusingMethod context group Index Offset
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// TotalFocusingMethod context group Scan Offset
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// List of TotalFocusingMethod contexts setup
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// TotalFocusingMethod computation zone
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Identifier of full matrix capture settings used
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Pulsers
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Receivers
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Rectification type
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Wave types in transmission
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Wave types in reception
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// inspection technique
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// TotalFocusingMethod gain.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Has a reference gain. True if the authentication is configured to make TCG curves relative to the reference gain
        /// set in the TotalFocusingMethod configuration section.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Reference gain
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// List of sound velocities to apply for TotalFocusingMethod computation/imaging.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Scatterer angle from an horizontal inspection plane. (00_00)_dir::Scatterer_Angle. Scatterer is directional if
        /// (02_00)_dir::Scatterer_Is_Directional is true.
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Is scatterer directional. True if scatterer is directional.
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="other">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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

            // Identifiers, enums and the reference-gain flag must match exactly, while the offsets
            // and Gain use Comparison's default tolerance. The lists compare in order, and
            // ContextSetups, Pulsers, Receivers and both wave-type lists also match when null on
            // both sides. ComputationZoneSetup may be null on both sides.
            bool conditions = Identifier == other.Identifier &&
                              Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                              Comparison.AreApproximatelyEqual(ScanOffset, other.ScanOffset) &&
                              AreSameSequences(ContextSetups, other.ContextSetups) &&
                              Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                              Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                              AreSameSequences(Pulsers, other.Pulsers) &&
                              AreSameSequences(Receivers, other.Receivers) &&
                              RectificationType == other.RectificationType &&
                              AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                              AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                              InspectionTechnique == other.InspectionTechnique &&
                              Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                              HasAReferenceGain == other.HasAReferenceGain &&
                              AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                              Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                              IsScattererDirectional == other.IsScattererDirectional;

            // ReferenceGain only counts when both groups use it. The flags already had to match,
            // so two groups without a reference gain are equal whatever ReferenceGain holds. When
            // it does count, the tolerance is 1e-14.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                conditions &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return conditions;
        }

        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
        }
        
        /// <summary>
        /// Velocities are matched by wave type rather than by position. A missing or empty list on
        /// either side counts as a match. A wave type present in only one list is ignored, and for
        /// a type repeated in list2 only its first entry is checked. For example, {type A at 5900}
        /// against {type B at 3200} is a match.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // FirstOrDefault yields null when list2 has no entry of this type, and the check
                // below then skips it.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Indicates wether or not the provided object can be considered equal with the current instance
        /// </summary>
        /// <param name="obj">Other object to compare</param>
        /// <returns>True of both object are equitables, false otherwise</returns>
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
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
        public override int GetHashCode()
        {
            // Identifier alone agrees with Equals, which requires equal identifiers.
            return Identifier;
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <param name="identifier">Identifier</param>
        /// <returns>Context group setups</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies value fields and shares every reference. The steps below
            // replace the shared collections and the computation zone with copies.
            var newObj = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Assign new identifier.
            if (identifier != null)
            {
                // A null argument keeps the source's identifier. A given one changes only the
                // copy.
                newObj.Identifier = identifier.Value;
            }

            // Deep clone whole context.
            if (ContextSetups != null)
            {
                newObj.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                // Each context clones memberwise. Its fields are all values, so the copies are
                // independent. A null entry in the list would throw here.
                foreach (var context in ContextSetups)
                {
                    var clonedContext = context.Clone();
                    newObj.ContextSetups.Add(clonedContext);
                }
            }

            // Deep clone computation zone.
            newObj.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            // Deep clone Pulsers lists.
            if (Pulsers != null)
            {
                // A new list of ints, so adding or removing channels on the copy leaves the source
                // untouched.
                newObj.Pulsers = new List<int>(Pulsers);
            }

            // Deep clone Receivers list.
            if (Receivers != null)
            {
                newObj.Receivers = new List<int>(Receivers);
            }

            // Deep clone WaveTypesInTransmission.
            if (WaveTypesInTransmission != null)
            {
                newObj.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            // Deep clone WaveTypesInReception.
            if (WaveTypesInReception != null)
            {
                newObj.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            // Deep clone SoundVelocities.
            if (SoundVelocities != null)
            {
                // Only the list is new. The SoundVelocitySetup entries are the same instances as
                // in the source, so changing an entry's velocity changes both groups.
                newObj.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            return newObj;
        }
    }
}
