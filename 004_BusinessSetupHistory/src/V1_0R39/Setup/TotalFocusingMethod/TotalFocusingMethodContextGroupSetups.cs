using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Enums;

namespace BusinessSetupHistory.V1_0R39.Setup.TotalFocusingMethod
{
    /// <summary>
    /// The setup of the TFM context groups
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Identifier of the group.
        /// </summary>
        public Int32 Identifier;

        /// <summary>
        /// Index offset (mm).
        /// </summary>
        public Double IndexOffset;

        /// <summary>
        /// List of the zones of our setup.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// The computation zone setup
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Full Matrix Capture settings linked to this context group
        /// </summary>
        public Int32 FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// List of probes used to compute this zones.
        /// </summary>
        public List<Int32> Pulsers;

        /// <summary>
        /// List of probes used to compute this zones.
        /// </summary>
        public List<Int32> Receivers;

        /// <summary>
        /// Type of signal rectification used in this context group.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// <para> List of wave modes. </para>
        /// <para> First wave type describes the emitted wave type.</para>
        /// <para> Second wave type describes the received wave type.</para>
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// <para> List of wave modes. </para>
        /// <para> First wave type describes the emitted wave type.</para>
        /// <para> Second wave type describes the received wave type.</para>
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// The technique of inspection used in this context group
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// The gain used in the context group
        /// </summary>
        public Double Gain;

        /// <summary>
        /// Indicates if the context group use a reference gain
        /// </summary>
        public Boolean HasAReferenceGain;

        /// <summary>
        /// Reference gain dB.
        /// </summary>
        public Double ReferenceGain;

        /// <summary>
        /// Soft gain dB.
        /// </summary>
        public Double SoftGain;

        /// <summary>
        /// List of sound velocities used in this context group.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Angle of the scatterer used to calibrate.
        /// </summary>
        public Double ScattererAngle;

        /// <summary>
        /// Enables the calibration of the scatterer.
        /// </summary>
        public Boolean IsScattererDirectional;

        /// <summary>
        /// Flag for the AIM+ cor.
        /// </summary>
        public Boolean TCGAIMEnabled;

        /// <summary>
        /// Gain map for the AIM+ cor.
        /// </summary>
        public List<Double[]> TCGAIMGainMap;

        /// <summary>
        /// Setup regarding the compliance calculation
        /// </summary>
        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.</returns>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;

            // ReferenceGain is excluded here and checked below. ContextSetups, Pulsers, Receivers, both
            // wave-type lists and ComplianceSetup match when null on both sides.
            // The ints inside Equals(...) are boxed and compared by value. Velocities
            // and gain maps use the helpers below.
            var areGroupsEquals = Identifier == other.Identifier &&
                                  Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                                  AreSameSequences(ContextSetups, other.ContextSetups) &&
                                  Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                                  Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                                  AreSameSequences(Pulsers, other.Pulsers) && 
                                  AreSameSequences(Receivers, other.Receivers) && 
                                  RectificationType == other.RectificationType &&
                                  AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) && 
                                  AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) && 
                                  InspectionTechnique == other.InspectionTechnique 
                                  && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                                  && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                                  && HasAReferenceGain == other.HasAReferenceGain
                                  && AreSameVelocities(SoundVelocities, other.SoundVelocities) 
                                  && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                                  && IsScattererDirectional == other.IsScattererDirectional
                                  && TCGAIMEnabled == other.TCGAIMEnabled
                                  && AreSameGainMaps(TCGAIMGainMap, other.TCGAIMGainMap)
                                  && Equals(ComplianceSetup, other.ComplianceSetup);

            // ReferenceGain matters only when both groups use one. If only one does, the
            // HasAReferenceGain check above has already failed. It uses a tolerance of 1e-14,
            // while Gain and SoftGain use the default.
            if (HasAReferenceGain && other.HasAReferenceGain) 
                areGroupsEquals &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);

            return areGroupsEquals;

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
        /// Deliberately lenient. A null or empty list on either side counts as equal, and a wave
        /// type present on only one side is skipped. For example, {longitudinal 5900} against
        /// {longitudinal 5900, shear 3200} is equal. Entries in list1 must be non-null. When list2
        /// repeats a wave type, only its first entry is compared.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
                return true;

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);

                if (velocity2 == null)
                    continue;

                if (!velocity1.Equals(velocity2))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Two null maps are equal, and one null map is unequal. Rows are matched by position, then
        /// by length, then value by value with the default tolerance. Rows must be non-null.
        /// </summary>
        private static bool AreSameGainMaps(IReadOnlyList<Double[]> gainMap1, IReadOnlyList<Double[]> gainMap2)
        {
            if (gainMap1 == null && gainMap2 == null)
                return true;

            if (gainMap1 == null || gainMap2 == null)
                return false;

            if (gainMap1.Count != gainMap2.Count)
                return false;

            for (var element = 0; element < gainMap1.Count; element++)
            {
                var sample1 = gainMap1[element];
                var sample2 = gainMap2[element];

                if (sample1.Length != sample2.Length)
                    return false;

                for (var index = 0; index < sample1.Length; index++)
                {
                    if (!Comparison.AreApproximatelyEqual(sample1[index], sample2[index]))
                        return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The runtime types must match exactly before casting.
            if (obj.GetType() != this.GetType()) return false;

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Service hash function.
        /// </summary>
        /// <returns>A hash code for the current object that is suited for indexing.</returns>
        public override int GetHashCode()
        {
            // The hash is the Identifier alone. Equal groups share an Identifier and so hash
            // alike, and a clone given a new identifier hashes differently.
            return Identifier;
        }

        /// <summary>
        /// Clone the current group setups
        /// </summary>
        /// <param name="identifier">An optional new identifier</param>
        /// <returns>The new clone</returns>
        public TotalFocusingMethodContextGroupSetups Clone(Int32? identifier = null)
        {
            // MemberwiseClone copies every field first. The lists are then replaced so the clone
            // can be edited without touching the source. ComplianceSetup is not replaced and stays
            // shared with the source.
            var destination = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // A null identifier keeps the source's value. A new one makes the clone unequal to the
            // source, since Identifier is compared.
            if (identifier != null)
                destination.Identifier = identifier.Value;

            if (ContextSetups != null)
            {
                destination.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (var context in ContextSetups)
                {
                    var newContext = context.Clone();
                    destination.ContextSetups.Add(newContext);
                }
            }

            destination.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (Pulsers != null)
                destination.Pulsers = new List<Int32>(Pulsers);

            if (Receivers != null)
                destination.Receivers = new List<Int32>(Receivers);

            if (WaveTypesInTransmission != null)
                destination.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

            if (WaveTypesInReception != null)
                destination.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new: the SoundVelocitySetup elements are the same instances as in
            // the source.
            if (SoundVelocities != null)
                destination.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

            if (TCGAIMGainMap != null)
                destination.TCGAIMGainMap = TCGAIMGainMap.Select(row => (Double[])row?.Clone()).ToList();

            return destination;
        }
    }
}
