using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R6.Setup.Enums;

namespace BusinessSetupHistory.V1_0R6.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Represents the TFMContextGroup Setup
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Unique identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// First Indexing position to compute [mm]
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// First Scanning position to compute [mm]
        /// </summary>
        public double ScanOffset;

        /// <summary>
        /// ContextSetup of this group.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// ComputationZoneSetup of this group.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// FullMatrixCaptureSettings identifier to link the group setup with one FMC Setup
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Pulsers to turn ON
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Receivers to turn ON
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// <see cref="RectificationType"/>
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// List of Wave Types used for transmission
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// List of Wave Types used for reception
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Inspection technique to use. <see cref="TotalFocusingMethodInspectionTechnique" />
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// TCG gain in dB.
        /// </summary>
        public double Gain;

        /// <summary> Value telling whether the file has a gain calibration value recorded </summary>
        public bool HasAReferenceGain;

        /// <summary>Gain value used during calibration process</summary>
        public double ReferenceGain;

        /// <summary>
        /// List of velocities S_Lw / P_Lw / S_LwV1ToV2 / P_LwV1ToV2 / ...Longitudinal/Transverse/Rayleigh speed of sound
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Used for TOFD TFM only. 
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Used for TOFD TFM only. 
        /// </summary>
        public bool IsScattererDirectional;

        #region Equals

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
        /// <remarks>To be considered equal to another <see cref="TotalFocusingMethodContextGroupSetups"/>, the two instances must have the same <see cref="Identifier"/>, <see cref="IndexOffset"/>, <see cref="ScanOffset"/>, <see cref="ContextSetups"/>,
        ///  <see cref="ComputationZoneSetup"/>, <see cref="FullMatrixCaptureSettingsIdentifier"/>, <see cref="Pulsers"/>, <see cref="Receivers"/>, <see cref="RectificationType"/>, <see cref="WaveTypesInTransmission"/>,
        ///  <see cref="WaveTypesInReception"/>, <see cref="InspectionTechnique"/>, <see cref="Gain"/> and <see cref="SoundVelocities"/>.
        /// </remarks>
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

            // Identifier and FullMatrixCaptureSettingsIdentifier must match exactly. The offsets
            // and Gain use Comparison's default tolerance. ContextSetups, Pulsers, Receivers and
            // both wave-type lists must match in the same order, or be null on both sides.
            // ComputationZoneSetup may be null on both sides.
            bool res = this.Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(this.IndexOffset, other.IndexOffset) &&
                Comparison.AreApproximatelyEqual(this.ScanOffset, other.ScanOffset) &&
                AreSameSequences(this.ContextSetups, other.ContextSetups) &&
                Equals(this.ComputationZoneSetup, other.ComputationZoneSetup) &&
                Equals(this.FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                AreSameSequences(this.Pulsers, other.Pulsers) &&
                AreSameSequences(this.Receivers, other.Receivers) &&
                this.RectificationType == other.RectificationType &&
                AreSameSequences(this.WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                AreSameSequences(this.WaveTypesInReception, other.WaveTypesInReception) &&
                this.InspectionTechnique == other.InspectionTechnique &&
                Comparison.AreApproximatelyEqual(this.Gain, other.Gain) &&
                this.HasAReferenceGain == other.HasAReferenceGain &&
                AreSameVelocities(this.SoundVelocities, other.SoundVelocities) &&
                Comparison.AreApproximatelyEqual(this.ScattererAngle, other.ScattererAngle) &&
                this.IsScattererDirectional == other.IsScattererDirectional;

            // ReferenceGain is compared only when both sides record one, and HasAReferenceGain
            // already had to match above. Two groups without a reference gain are equal even when
            // their ReferenceGain values are 3 and 5.
            if (this.HasAReferenceGain && other.HasAReferenceGain) // compare only if it the value is useful
            {
                res = res && Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return res;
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
        /// Sound velocities are compared per wave type, not as lists. A null or empty list on
        /// either side matches anything. Otherwise each entry of list1 is checked only against the
        /// entry of list2 with the same WaveType, and wave types present on one side only are
        /// ignored. Example: list1 holds wave type A at 5900 and list2 holds only wave type B at
        /// 3230. Nothing is shared, so the result is true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0) // if one of the list is null or empty, there is nothing to compare
            {
                return true;
            }

            foreach(var velocity1 in list1)
            {
                // When list2 holds the same wave type more than once, only its first entry is
                // compared.
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2)) // compare only what's we have in the 2 lists
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object is equal to the current object; otherwise, false.</returns>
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
        #endregion

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>A hash code for the current <see cref="TotalFocusingMethodContextGroupSetups"/>.</returns>
        public override int GetHashCode()
        {
            // Equal groups always share Identifier, so hashing it alone stays consistent with
            // Equals.
            return this.Identifier;
        }

        /// <summary>
        /// Clone of the current <see cref="TotalFocusingMethodContextGroupSetups"/>
        /// </summary>
        /// <returns>a clone of the current <see cref="TotalFocusingMethodContextGroupSetups"/> with optional new Identifier</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // The memberwise copy carries every value field and leaves reference fields pointing
            // at the source's objects. The steps below replace those with copies. A list that is
            // null in the source stays null in the clone.
            TotalFocusingMethodContextGroupSetups TFMContextGroupSetupClone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Without an identifier, the clone keeps the source's Identifier, so it shares the
            // hash and can compare equal to the source.
            if (identifier.HasValue)
            {
                TFMContextGroupSetupClone.Identifier = identifier.Value;
            }

            if (this.ContextSetups != null)
            {
                TFMContextGroupSetupClone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in this.ContextSetups)
                {
                    // Each context is cloned, so editing a context in the clone leaves the source
                    // untouched.
                    var TFMContextCloneSetup = contextSetup.Clone();
                    TFMContextGroupSetupClone.ContextSetups.Add(TFMContextCloneSetup);
                }
            }

            // A null zone stays null; otherwise the zone is copied field by field.
            TFMContextGroupSetupClone.ComputationZoneSetup = this.ComputationZoneSetup?.Clone();

            if (this.Pulsers != null)
            {
                TFMContextGroupSetupClone.Pulsers = new List<int>(this.Pulsers);
            }

            if (this.Receivers != null)
            {
                TFMContextGroupSetupClone.Receivers = new List<int>(this.Receivers);
            }

            if (this.WaveTypesInTransmission != null)
            {
                TFMContextGroupSetupClone.WaveTypesInTransmission = new List<WaveType>(this.WaveTypesInTransmission);
            }

            if (this.WaveTypesInReception != null)
            {
                TFMContextGroupSetupClone.WaveTypesInReception = new List<WaveType>(this.WaveTypesInReception);
            }

            if (this.SoundVelocities != null)
            {
                // Only the list is new. The SoundVelocitySetup entries are shared with the source,
                // so changing an entry's TotalVelocity shows in both.
                TFMContextGroupSetupClone.SoundVelocities = new List<SoundVelocitySetup>(this.SoundVelocities);
            }

            return TFMContextGroupSetupClone;
        }
    }
}
