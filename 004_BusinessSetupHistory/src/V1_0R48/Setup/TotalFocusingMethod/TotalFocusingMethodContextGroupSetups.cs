using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R48.Setup.Enums;
using BaseUtil.Net.Math;

namespace BusinessSetupHistory.V1_0R48.Setup.TotalFocusingMethod
{
    /// <summary>
    /// One TFM context group: aperture, gains, velocities, gates, phase coherence and VSA laws.
    /// FullMatrixCaptureSettingsIdentifier matches the Identifier of the settings setup it uses.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// The TFM context group identifier
        /// </summary>
        public int Identifier;

        /// <summary>
        /// The index offset for the context group
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets the overriden TFM contexts in the context group.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// The TFM context group zone setup
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// The identifier of the full matrix capture settings backup setup
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// The first pulser in the aperture being used for TFM:
        /// The first pulser in the TFM aperture, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public int FirstPulser;

        /// <summary>
        /// The aperture in number of elements:
        /// The number of elements in the TFM aperture, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public int PulserAperture;

        /// <summary>
        /// The first receiver in the aperture being used for TFM:
        /// The first receiver in the TFM aperture, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public int FirstReceiver;

        /// <summary>
        /// The aperture in number of elements:
        /// The number of elements in the TFM aperture, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public int ReceiverAperture;

        /// <summary>
        /// The rectification type:
        /// The rectivication type, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// The wave types in transmission:
        /// The wave types in transmission, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public List<WaveType> WaveTypesInTransmission;

        /// <summary>
        /// The wave types in reception:
        /// The wave types in reception, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public List<WaveType> WaveTypesInReception;

        /// <summary>
        /// The TFM inspection technique:
        /// The TFM inspection technique, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// The gain:
        /// The gain, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets a value indicating whether this context group has a reference gain.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// The gain:
        /// The gain, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// The soft gain:
        /// The gain, or null if TFM was not being used at the time of the configuration backup.
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// Sound velocities.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Angle of the reflection between scatterer and material surface.
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Scatterer can be directional or non-directional.
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Gets the compliance setup.
        /// </summary>
        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// Reference amplitude measured in % of ASU.
        /// It will be used when the time correction gain will be set.
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Uncalibrated area.
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        /// <summary>
        /// Gates of TFM
        /// </summary>
        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();

        /// <summary>
        /// Time correction gain has effect on TFM.
        /// </summary>
        public bool IsTcgCalibrated;

        /// <summary>
        /// Gets the TFM data source.
        /// </summary>
        public TfmDataSource DataSource;

        /// <summary>
        /// Phase coherence configuration.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackup;

        /// <summary>
        /// TFM visualization mode.
        /// </summary>
        public TfmMode TfmMode;

        /// <summary>
        /// Gets a value indicating whether an envelope component is applied to TFM result.
        /// </summary>
        public bool IsEnvelopeEnabled;

        /// <summary>
        /// The Vsa (Variable Snell Angle) angles calculation law.
        /// </summary>
        public VsaFiringLawSetup VsaFiringLaw;

        /// <summary>
        /// The snell laws for each beam.
        /// </summary>
        public List<VsaLawSetup> VsaLaws;

        /// <summary>
        /// Gets a value indicating whether apply white noise filter.
        /// </summary>
        public double WhiteNoiseFilterQuantile;

        /// <summary>
        /// Threshold, quantile and the enabled flag are compared independently. A changed threshold
        /// counts as a difference even while the filter is disabled.
        /// </summary>
        public double WhiteNoiseFilterThreshold;

        public bool WhiteNoiseFilterEnabled;

        /// <summary>
        /// Gets a value indicating whether to use material attenuation coefficients when calculating beam attenuation.
        /// </summary>
        public bool UseMaterialAttenuationCoefficientsForAim;

        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // ContextSetups, both wave type lists and GateSetups compare in order; all but
            // GateSetups, and ComplianceSetup, also match when null on both sides. GateSetups
            // must be non-null on both sides. ReferenceAmplitude uses 1e-14 and other
            // doubles use the default tolerance. ReferenceGain is handled below.
            var isActualEqual = Identifier == other.Identifier && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset) && AreSameSequences(ContextSetups, other.ContextSetups) && Equals(ComputationZoneSetup, other.ComputationZoneSetup) &&
                                Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier) && RectificationType == other.RectificationType &&
                                AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission) && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception) && InspectionTechnique == other.InspectionTechnique &&
                                Comparison.AreApproximatelyEqual(Gain, other.Gain) && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) && HasAReferenceGain == other.HasAReferenceGain &&
                                AreSameVelocities(SoundVelocities, other.SoundVelocities) && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle) && IsScattererDirectional == other.IsScattererDirectional &&
                                Equals(ComplianceSetup, other.ComplianceSetup) && FirstPulser == other.FirstPulser && PulserAperture == other.PulserAperture &&
                                FirstReceiver == other.FirstReceiver && ReceiverAperture == other.ReceiverAperture && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14) && IsTcgCalibrated == other.IsTcgCalibrated &&
                                Equals(UncalibratedArea, other.UncalibratedArea) && GateSetups.SequenceEqual(other.GateSetups) && DataSource == other.DataSource && Equals(PhaseCoherenceBackup, other.PhaseCoherenceBackup) &&
                                TfmMode == other.TfmMode && IsEnvelopeEnabled == other.IsEnvelopeEnabled && Equals(VsaFiringLaw, other.VsaFiringLaw) && AreVsaLawsEquivalent(VsaLaws, other.VsaLaws) && Comparison.AreApproximatelyEqual(WhiteNoiseFilterQuantile, other.WhiteNoiseFilterQuantile) &&
                                Comparison.AreApproximatelyEqual(WhiteNoiseFilterThreshold, other.WhiteNoiseFilterThreshold) && WhiteNoiseFilterEnabled == other.WhiteNoiseFilterEnabled && UseMaterialAttenuationCoefficientsForAim == other.UseMaterialAttenuationCoefficientsForAim;

            // HasAReferenceGain is already compared above. ReferenceGain only matters when both
            // sides have one. Example: both flags false with gains 3 and 7 still compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isActualEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isActualEqual;
        }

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
            if (ReferenceEquals(null, obj))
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

            return Equals((TotalFocusingMethodContextGroupSetups) obj);
        }

        /// <summary>
        /// Equal groups share Identifier, so this hash stays consistent with Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return Identifier;
        }

        /// <summary>
        /// Copies with an optional new Identifier. Context setups, the zone, the gates, the firing
        /// law and the VSA laws are cloned. UncalibratedArea, ComplianceSetup and
        /// PhaseCoherenceBackup stay the same instances as the source's.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            var other = MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            if (identifier != null)
            {
                // Only a supplied identifier replaces the copied one.
                other.Identifier = (int) identifier;
            }

            if (ContextSetups != null)
            {
                other.ContextSetups = new List<TotalFocusingMethodContextSetup>();

                foreach (var tfmContextSetup in ContextSetups)
                {
                    // Each context is a member-wise copy with its own SizingCurve.
                    var clonedTfmContextSetup = tfmContextSetup.Clone();
                    other.ContextSetups.Add(clonedTfmContextSetup);
                }
            }

            // A null zone stays null.
            other.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (WaveTypesInTransmission != null)
            {
                other.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                other.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // New list holding the same SoundVelocitySetup instances. Changing an item through
                // the clone also changes it in the source.
                other.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            other.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            other.VsaFiringLaw = VsaFiringLaw?.Clone();

            if (VsaLaws != null)
            {
                other.VsaLaws = new List<VsaLawSetup>();

                foreach (var tfmVsaLawSetup in VsaLaws)
                {
                    other.VsaLaws.Add(tfmVsaLawSetup.Clone());
                }
            }

            return other;
        }

        /// <summary>
        /// A null or empty list on either side counts as equal. Only wave types present in both
        /// lists are compared, using the first match in list2. Example: list1 {L} and list2 {L, S}
        /// with equal L entries give true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if ((velocity2 != null) && !velocity1.Equals(velocity2))
                    return false;
            }

            return true;
        }

        private static bool AreVsaLawsEquivalent(List<VsaLawSetup> vsaLaws1, List<VsaLawSetup> vsaLaws2)
        {
            // A missing or empty VSA law list on either side counts as equal, unlike the lists
            // compared with SequenceEqual.
            if (vsaLaws1 == null || vsaLaws1.Count == 0 || vsaLaws2 == null || vsaLaws2.Count == 0)
            {
                return true;
            }

            // Same count is required. Laws are then compared by position.
            if (vsaLaws1.Count != vsaLaws2.Count)
            {
                return false;
            }

            for (var i = 0; i < vsaLaws1.Count; i++)
            {
                var tfmLaws1By3Bytes = vsaLaws1[i];
                var tfmLaws2By3Bytes = vsaLaws2[i];
                if (!tfmLaws1By3Bytes.Equals(tfmLaws2By3Bytes))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
