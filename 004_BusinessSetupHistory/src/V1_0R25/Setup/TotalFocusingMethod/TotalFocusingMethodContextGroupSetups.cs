using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R25.Setup.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R25.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Setup of a context group.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Only this field feeds GetHashCode, and Clone can replace it, so a clone given a new id
        /// hashes differently from its source.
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

        /// <summary>
        /// The inspection technique which is used to compute the TFM image (Velocity or Scatterer).
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// The theoretical gain which represent the global amplification of the ultrasonic signal.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Indicates S13.4 firmware feature if a reference gain setting is available for particular transducer (53967)
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// The reference gain.
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// The soft gain which represent the global amplification of the A-scan.
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// The material sound velocity for this context group of point, for each possible wave types.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// The diffracting scatterer angle in degree.
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Indicates whether a scatterer is directional.
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Lists are compared item by item in order, so the same pulsers or contexts in another
        /// order compare unequal. Doubles are compared approximately, other fields exactly.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // ContextSetups, Pulsers, Receivers and both wave type lists match when both are null
            // or both hold equal sequences.
            bool equals = Identifier == other.Identifier &&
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
                          Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
                          Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                          IsScattererDirectional == other.IsScattererDirectional &&
                          AreSameVelocities(SoundVelocities, other.SoundVelocities);

            // ReferenceGain counts only when both sides report one. If only one does, the flag
            // comparison above has already made the result false.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return equals;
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
        /// Returns true when either list is null or empty. Otherwise each velocity in list1 must
        /// equal the one with the same wave type in list2. A wave type found in only one list is
        /// not compared.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                // Velocities not managed
                return true;
            }

            foreach (SoundVelocitySetup velocity1 in list1)
            {
                // If list2 holds the same wave type twice, only the first entry is compared.
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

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
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Equal instances always share Identifier, because Equals compares it exactly, so they
        /// hash alike.
        /// </summary>
        public override int GetHashCode() => Identifier;

        /// <summary>
        /// Clone this instance with a new id.
        /// </summary>
        /// <param name="identifier">The new id</param>
        /// <returns>The clone</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies value fields and shares every reference. The steps below give
            // the clone its own collections.
            var result = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Without an identifier the clone keeps the source's Identifier.
            if (identifier != null)
                result.Identifier = identifier.Value;

            // A null list stays null in the clone. Otherwise each context is cloned, so editing a
            // cloned context leaves the source untouched.
            if (ContextSetups != null)
            {
                result.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var item in ContextSetups)
                {
                    var clonedItem = item.Clone();
                    result.ContextSetups.Add(clonedItem);
                }
            }

            result.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                result.Pulsers = new List<int>(Pulsers);

            if (Receivers != null)
                result.Receivers = new List<int>(Receivers);

            if (WaveTypesInTransmission != null)
                result.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                result.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // The list is new but holds the same SoundVelocitySetup instances as the source.
            if (SoundVelocities != null)
                result.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            return result;
        }
    }
}
