using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Math;

using BusinessSetupHistory.V1_0R13.Setup.Enums;

namespace BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Context Group to configure Total Focusing Method.
    /// </summary>
    /// <seealso cref="System.IEquatable{BusinessSetupHistory.V1_0R13.Setup.TotalFocusingMethod.TotalFocusingMethodContextGroupSetups}" />
    public class TotalFocusingMethodContextGroupSetups : System.IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gets or sets the index offset.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the context setups.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Gets or sets the computation zone setup.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Gets or sets the full capture matrix identifier.
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Gets or sets the pulsers.
        /// </summary>
        public List<int> Pulsers;

        /// <summary>
        /// Gets or sets the receivers.
        /// </summary>
        public List<int> Receivers;

        /// <summary>
        /// Gets or sets the rectification.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Gets or sets the wave types in transmission.
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// Gets or sets the wave types in reception.
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// Gets or sets the inspection techniques.
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gets or sets the gain.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets or sets a value indicating whether this instance has a reference gain.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain.
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets or sets the sound velocities to use for probe delay computation.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Gets or sets the scatterer angle.
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Gets or sets a value indicating whether this scatterer is directional.
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Two groups are equal when every listed field matches; when either side lacks one,
        /// ReferenceGain takes no part.
        /// Lists are compared in order, and a null list equals only another null list.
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

            // Doubles here use the library's default tolerance; only ReferenceGain below uses the
            // explicit tolerance 1e-14.
            var isEquals =
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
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

            // ReferenceGain counts only when both groups carry one. Since HasAReferenceGain must
            // already match, two groups without a reference gain are equal whatever ReferenceGain
            // holds.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isEquals;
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
        /// Returns true when either list is null or empty. Otherwise each entry of list1 is paired
        /// with the first entry of list2 that has the same WaveType, and only the paired entries
        /// must be equal.
        /// </summary>
        private static bool AreSameVelocities(
            IReadOnlyList<SoundVelocitySetup> list1,
            IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                // Example: list1 {A, B} against list2 {A} compares only the two A entries, so the
                // missing B is no difference. A wave type present only in list2 is never looked
                // at.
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

            // Exact type check, so through this overload an instance of a derived class never
            // equals an instance of this class.
            return obj.GetType() == GetType() && Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            // Equal groups always share an Identifier, because Equals requires it.
            return Identifier;
        }

        /// <summary>
        /// MemberwiseClone copies every field. Each list is then replaced by a new one, so adding
        /// or removing items on the clone leaves the source untouched. Null lists stay null.
        /// Without an identifier the clone keeps the source Identifier.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(System.Nullable<int> identifier = null)
        {
            var clone = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                clone.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var contextSetup in ContextSetups)
                {
                    // A null entry in ContextSetups throws NullReferenceException here.
                    var contextSetupCopy = contextSetup.Clone();
                    clone.ContextSetups.Add(contextSetupCopy);
                }
            }

            clone.ComputationZoneSetup = this.ComputationZoneSetup?.Clone();

            if (Pulsers != null)
            {
                clone.Pulsers = new List<int>(this.Pulsers);
            }

            if (Receivers != null)
            {
                clone.Receivers = new List<int>(this.Receivers);
            }

            if (WaveTypesInTransmission != null)
            {
                clone.WaveTypesInTransmission = new List<WaveType>(this.WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                clone.WaveTypesInReception = new List<WaveType>(this.WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // The list is new, but its entries are taken over as they are, without calling
                // Clone on them.
                clone.SoundVelocities = new List<SoundVelocitySetup>(this.SoundVelocities);
            }

            return clone;
        }
    }
}
