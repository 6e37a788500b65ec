/*
 * Holds one group of total focusing method contexts with its processing settings: apertures, wave
 * types, gains, velocities, gates, compliance, VSA laws and noise filtering. Equals compares the
 * group field by field, handing nested setups to their own Equals. Its helpers follow different
 * rules: plain and wave-type lists must match exactly or both be null, while sound velocities and
 * VSA laws count as equal when either side is null or empty. Clone gives the copy its own lists
 * and clones contexts, the computation zone, the gates and VSA setups.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using BusinessSetupHistory.V1_0R49.Setup.Outputs;

namespace BusinessSetupHistory.V1_0R49.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        public int Identifier;
        public double IndexOffset;
        public List<TotalFocusingMethodContextSetup> ContextSetups;
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
        public int FullMatrixCaptureSettingsIdentifier;
        public int FirstPulser;
        public int PulserAperture;
        public int FirstReceiver;
        public int ReceiverAperture;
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
        public ComplianceSetup ComplianceSetup;
        public double ReferenceAmplitude;
        public bool IsTcgCalibrated;
        /// <summary>
        /// UncalibratedArea and GateSetups are created with each instance, unlike the other lists
        /// here, which stay null until assigned.
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();
        public TfmDataSource DataSource;
        public TfmMode TfmMode;
        public bool IsEnvelopeEnabled;
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackupEnvelopeOn;
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackupEnvelopeOff;
        public VsaFiringLawSetup VsaFiringLaw;
        public List<VsaLawSetup> VsaLaws;
        public double WhiteNoiseFilterQuantile;
        public double WhiteNoiseFilterThreshold;
        public bool WhiteNoiseFilterEnabled;
        public bool UseMaterialAttenuationCoefficientsForAim;

        #region Equality Members

        /// <summary>
        /// ContextSetups, both wave-type lists and ComplianceSetup match when null on both sides.
        /// GateSetups must be non-null on both instances, because SequenceEqual rejects a null
        /// argument.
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

            // The conjunction stops at the first false. Doubles without an explicit tolerance use
            // Comparison's default, while ReferenceAmplitude uses 1E-14. ReferenceGain is left out
            // here and handled below.
            bool isEqual =
                Identifier == other.Identifier &&
                Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) &&
                AreSameSequences(ContextSetups, other.ContextSetups) &&
                Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) &&
                RectificationType == other.RectificationType &&
                AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) &&
                AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) &&
                InspectionTechnique == other.InspectionTechnique &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                HasAReferenceGain == other.HasAReferenceGain &&
                AreSameVelocities(SoundVelocities, other.SoundVelocities) &&
                Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) &&
                IsScattererDirectional == other.IsScattererDirectional &&
                Equals(ComplianceSetup, other.ComplianceSetup) &&
                FirstPulser == other.FirstPulser &&
                PulserAperture == other.PulserAperture &&
                FirstReceiver == other.FirstReceiver &&
                ReceiverAperture == other.ReceiverAperture &&
                Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1E-14) &&
                IsTcgCalibrated == other.IsTcgCalibrated &&
                Equals(UncalibratedArea, other.UncalibratedArea) &&
                GateSetups.SequenceEqual(other.GateSetups) &&
                DataSource == other.DataSource &&
                Equals(PhaseCoherenceBackupEnvelopeOn, other.PhaseCoherenceBackupEnvelopeOn) &&
                Equals(PhaseCoherenceBackupEnvelopeOff, other.PhaseCoherenceBackupEnvelopeOff) &&
                TfmMode == other.TfmMode &&
                IsEnvelopeEnabled == other.IsEnvelopeEnabled &&
                Equals(VsaFiringLaw, other.VsaFiringLaw) &&
                AreVsaLawsEquivalent(VsaLaws, other.VsaLaws) &&
                Comparison.AreApproximatelyEqual(WhiteNoiseFilterQuantile, other.WhiteNoiseFilterQuantile) &&
                Comparison.AreApproximatelyEqual(WhiteNoiseFilterThreshold, other.WhiteNoiseFilterThreshold) &&
                WhiteNoiseFilterEnabled == other.WhiteNoiseFilterEnabled &&
                UseMaterialAttenuationCoefficientsForAim == other.UseMaterialAttenuationCoefficientsForAim;

            // ReferenceGain only counts when both groups have a reference gain. Since
            // HasAReferenceGain already had to match above, two groups with both flags false
            // compare equal even with stored gains of 3 and 7.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1E-14);
            }

            return isEqual;
        }

        /// <summary>
        /// Two nulls are equal and one null is unequal; otherwise items compare in order with each
        /// item's Equals. This helper serves the context list and both wave-type lists.
        /// </summary>
        private static bool AreSameSequences<T>(IEnumerable<T> first, IEnumerable<T> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }

            return first.SequenceEqual(second);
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

            // The exact-type check means an instance of a derived class never equals a base
            // instance through this overload.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        public override int GetHashCode()
        {
            // Equals requires equal Identifiers, so hashing only Identifier keeps equal groups
            // hashing alike. Groups that differ only in other fields simply share a bucket.
            return Identifier;
        }

        #endregion

        /// <summary>
        /// This is a shallow copy first, then the collections below get fresh lists and clones.
        /// ComplianceSetup, UncalibratedArea and both phase coherence backups stay shared with
        /// the original. A non-null identifier gives the copy a new Identifier; null
        /// keeps the current one.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone copies every field, values and references alike. Each reference
            // field not reassigned below therefore stays shared with the original.
            TotalFocusingMethodContextGroupSetups baseSetup = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                baseSetup.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                baseSetup.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup setup in ContextSetups)
                {
                    TotalFocusingMethodContextSetup clone = setup.Clone();
                    baseSetup.ContextSetups.Add(clone);
                }
            }

            // The null-conditional keeps a missing computation zone null in the copy instead of
            // throwing.
            baseSetup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (WaveTypesInTransmission != null)
            {
                baseSetup.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                baseSetup.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // The new list holds the same SoundVelocitySetup objects. Adding or removing
                // velocities in the copy leaves the original alone, but editing one velocity
                // changes both.
                baseSetup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            // Each gate is rebuilt from the seven properties listed, and any other BoxGateSetup
            // property takes its default. A null gate list stays null in the copy.
            baseSetup.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            baseSetup.VsaFiringLaw = VsaFiringLaw?.Clone();

            // Each law is cloned, which gives it its own element list but shares the
            // ElementOutputSetup items.
            if (VsaLaws != null)
            {
                baseSetup.VsaLaws = new List<VsaLawSetup>();
                foreach (VsaLawSetup setup in VsaLaws)
                {
                    baseSetup.VsaLaws.Add(setup.Clone());
                }
            }

            return baseSetup;
        }

        /// <summary>
        /// Matches velocities by WaveType rather than by position: each entry of list1 is compared
        /// with the first entry of list2 that has the same wave type. Wave types present on one
        /// side only are ignored. If list1 holds types A and B and list2 only B, the result depends
        /// on the B entries alone.
        /// </summary>
        static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            //At least one list does not exist, so cannot compare
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                // Returning true means an empty or null velocity list on either side never makes
                // two groups unequal.
                return true;
            }

            foreach (SoundVelocitySetup velocity1 in list1)
            {
                SoundVelocitySetup velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 != null && !velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Once both lists are present and non-empty, laws compare by position: the counts must
        /// agree, then each pair at the same index must match by VsaLawSetup.Equals.
        /// </summary>
        static bool AreVsaLawsEquivalent(List<VsaLawSetup> vsaLaws1, List<VsaLawSetup> vsaLaws2)
        {
            //At least one collection does not exist, so cannot compare
            if (vsaLaws1 == null || vsaLaws1.Count == 0 || vsaLaws2 == null || vsaLaws2.Count == 0)
            {
                return true;
            }

            if (vsaLaws1.Count != vsaLaws2.Count)
            {
                return false;
            }

            for (int iLawIndex = 0; iLawIndex < vsaLaws1.Count; iLawIndex++)
            {
                var law1 = vsaLaws1[iLawIndex];
                var law2 = vsaLaws2[iLawIndex];
                if (!law1.Equals(law2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
