using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup.Enums;

namespace Minoza.BusinessCore.Setup.TotalFocusingMethod
{
    /// <summary>
    /// Saved total focusing method context group. Equality checks identifiers, apertures, flags and
    /// enums exactly and checks measured values with a tolerance. The hash code uses only
    /// Identifier.
    /// </summary>
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        /// <summary>
        /// Gets or sets the unique identifier (a positive integer).
        /// </summary>
        public int Identifier;

        /// <summary>
        /// Gets or sets the index offset.
        /// </summary>
        public double IndexOffset;

        /// <summary>
        /// Gets or sets the list of TOTAL_FOCUSING_METHOD_CONTEXT objects.
        /// </summary>
        public List<TotalFocusingMethodContextSetup> ContextSetups;

        /// <summary>
        /// Gets or sets the computation zone.
        /// </summary>
        public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;

        /// <summary>
        /// Gets or sets the Id of full matrix capture settings
        /// </summary>
        public int FullMatrixCaptureSettingsIdentifier;

        /// <summary>
        /// Gets or sets the index position in global setup of the first pulser.
        /// </summary>
        public int FirstPulser;

        /// <summary>
        /// Gets or sets the number of pulsers that constitutes the pulser aperture.
        /// </summary>
        public int PulserAperture;

        /// <summary>
        /// Gets or sets the index position in global setup of the first receiver.
        /// </summary>
        public int FirstReceiver;

        /// <summary>
        /// Gets or sets the number of receivers that constitutes the receiver aperture.
        /// </summary>
        public int ReceiverAperture;

        /// <summary>
        /// Gets or sets the rectification type.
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
        /// Gets or sets the inspection technique.
        /// </summary>
        public TotalFocusingMethodInspectionTechnique InspectionTechnique;

        /// <summary>
        /// Gets or sets the electronics gain in dB.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets or sets a value indicating whether the channel has a reference gain.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// Gets or sets the reference gain in dB.
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// Gets or sets the soft gain in dB.
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// Gets or sets a list of sound velocities.
        /// </summary>
        public List<SoundVelocitySetup> SoundVelocities;

        /// <summary>
        /// Gets or sets the scatterer angle.
        /// </summary>
        public double ScattererAngle;

        /// <summary>
        /// Gets or sets a value indicating whether the scatterer is directional.
        /// </summary>
        public bool IsScattererDirectional;

        /// <summary>
        /// Gets or sets the outputs compliance.
        /// </summary>
        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// Gets or sets the reference amplitude in percentage float value.
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Gets or sets a value indicating whether is TCG calibrated.
        /// </summary>
        public bool IsTcgCalibrated;

        /// <summary>
        /// Gets or sets the uncalibrated areas.
        /// </summary>
        public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();

        /// <summary>
        /// Gets or sets the gate values.
        /// </summary>
        public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();

        /// <summary>
        /// Gets or sets the data source.
        /// </summary>
        public TfmDataSource DataSource;

        /// <summary>
        /// Gets or sets the phase coherence backup setup for IsEnvelopeEnabled true.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackupEnvelopeOn;

        /// <summary>
        /// Gets or sets the phase coherence backup setup for IsEnvelopeEnabled false.
        /// </summary>
        public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackupEnvelopeOff;

        /// <summary>
        /// Gets or sets the TFM mode.
        /// </summary>
        public TfmMode TfmMode;

        /// <summary>
        /// Gets or sets a value indicating whether the envelope is enabled.
        /// </summary>
        public bool IsEnvelopeEnabled;

        /// <summary>
        /// Gets or sets the VSA firing law setup.
        /// </summary>
        public VsaFiringLawSetup VsaFiringLaw;

        /// <summary>
        /// Gets or sets the VSA laws for beams.
        /// </summary>
        public List<VsaLawSetup> VsaLaws;

        /// <summary>
        /// Gets or sets the white noise filter quantile.
        /// </summary>
        public double WhiteNoiseFilterQuantile;

        /// <summary>
        /// Gets or sets the scalar multiple of WhiteNoiseFilterQuantile to filter the signal.
        /// </summary>
        public double WhiteNoiseFilterThreshold;

        /// <summary>
        /// Gets or sets a value indicating whether the white noise filter is enabled.
        /// </summary>
        public bool WhiteNoiseFilterEnabled;

        /// <summary>
        /// Gets or sets a value indicating whether the use of material attenuation coefficients is enabled for AIM.
        /// </summary>
        public bool UseMaterialAttenuationCoefficientsForAim;

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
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

            // Every operand must hold for the setups to be equal. ContextSetups, both wave type
            // lists and ComplianceSetup match when both are null and differ when only one is;
            // GateSetups must be non-null on this instance, because SequenceEqual throws on null.
            // Lists compare in order through each item's equality, so the same items in another
            // order are unequal.
            // ReferenceAmplitude uses an explicit 1e-14 tolerance, and the other doubles use the
            // default tolerance of Comparison.
            bool isEqual = Identifier == other.Identifier
                && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                && SetupListEquality.AreEqual(ContextSetups, other.ContextSetups)
                && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                && RectificationType == other.RectificationType
                && SetupListEquality.AreEqual(WaveTypesInTransmission, other.WaveTypesInTransmission)
                && SetupListEquality.AreEqual(WaveTypesInReception, other.WaveTypesInReception)
                && InspectionTechnique == other.InspectionTechnique
                && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                && IsScattererDirectional == other.IsScattererDirectional
                && HasAReferenceGain == other.HasAReferenceGain
                && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                && Equals(ComplianceSetup, other.ComplianceSetup)
                && FirstPulser == other.FirstPulser
                && PulserAperture == other.PulserAperture
                && FirstReceiver == other.FirstReceiver
                && ReceiverAperture == other.ReceiverAperture
                && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14)
                && IsTcgCalibrated == other.IsTcgCalibrated
                && Equals(UncalibratedArea, other.UncalibratedArea)
                && GateSetups.SequenceEqual(other.GateSetups)
                && DataSource == other.DataSource
                && Equals(PhaseCoherenceBackupEnvelopeOn, other.PhaseCoherenceBackupEnvelopeOn)
                && Equals(PhaseCoherenceBackupEnvelopeOff, other.PhaseCoherenceBackupEnvelopeOff)
                && TfmMode == other.TfmMode
                && IsEnvelopeEnabled == other.IsEnvelopeEnabled
                && Equals(VsaFiringLaw, other.VsaFiringLaw)
                && AreVsaLawsEquivalent(VsaLaws, other.VsaLaws)
                && Comparison.AreApproximatelyEqual(WhiteNoiseFilterQuantile, other.WhiteNoiseFilterQuantile)
                && Comparison.AreApproximatelyEqual(WhiteNoiseFilterThreshold, other.WhiteNoiseFilterThreshold)
                && WhiteNoiseFilterEnabled == other.WhiteNoiseFilterEnabled
                && UseMaterialAttenuationCoefficientsForAim == other.UseMaterialAttenuationCoefficientsForAim;

            // ReferenceGain counts only when both sides have one. Two setups without a reference
            // gain stay equal whatever their ReferenceGain values are. If only one side has a
            // reference gain, the setups already fail on HasAReferenceGain.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);
            }

            return isEqual;
        }

        /// <summary>
        /// Returns a value indicating whether the current instance is equal to another.
        /// </summary>
        /// <param name="obj">The obj.</param>
        /// <returns>
        /// A value indicating whether the object are equal.
        /// </returns>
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

            // The type must match exactly, so a derived instance never equals a base instance,
            // even with identical fields.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        /// <summary>
        /// Provides the hash code.
        /// </summary>
        /// <returns>The hash code.</returns>
        public override int GetHashCode()
        {
            // Identifier is compared exactly in Equals, so equal instances always share a hash
            // code.
            return Identifier;
        }

        /// <summary>
        /// Clones the TFMContextGroup.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <returns>TfmContextGroupSetup.</returns>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
        {
            // MemberwiseClone returns the same runtime type, so the cast never yields null. Value
            // fields are copied, and reference fields still point to the source's objects until
            // they are replaced below. UncalibratedArea, ComplianceSetup and both phase coherence
            // backups are never replaced, so the clone shares them with the source.
            TotalFocusingMethodContextGroupSetups setup = this.MemberwiseClone() as TotalFocusingMethodContextGroupSetups;

            // Without an identifier, the clone keeps the source Identifier.
            if (identifier.HasValue)
            {
                setup.Identifier = identifier.Value;
            }

            if (ContextSetups != null)
            {
                // Each context is cloned into a new list, so edits to the clone's contexts leave
                // the source untouched. A null entry throws here.
                setup.ContextSetups = new List<TotalFocusingMethodContextSetup>();
                foreach (TotalFocusingMethodContextSetup cs in ContextSetups)
                {
                    TotalFocusingMethodContextSetup contextShadow = cs.Clone();
                    setup.ContextSetups.Add(contextShadow);
                }
            }

            setup.ComputationZoneSetup = ComputationZoneSetup?.Clone();

            if (WaveTypesInTransmission != null)
            {
                setup.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);
            }

            if (WaveTypesInReception != null)
            {
                setup.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);
            }

            if (SoundVelocities != null)
            {
                // This is a new list holding the same SoundVelocitySetup objects. Adding or
                // removing entries is independent, but editing an entry affects both setups.
                setup.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);
            }

            setup.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

            setup.VsaFiringLaw = VsaFiringLaw?.Clone();

            if (VsaLaws != null)
            {
                setup.VsaLaws = new List<VsaLawSetup>();

                foreach (var vsaLaw in VsaLaws)
                {
                    // Each law is cloned, but its ElementOutputSetup entries stay shared with the
                    // source law.
                    setup.VsaLaws.Add(vsaLaw.Clone());
                }
            }

            return setup;
        }

        /// <summary>
        /// Indicates if two lists of sound velocities are equivalent.
        /// </summary>
        /// <param name="list1">First list of sound velocity to compare.</param>
        /// <param name="list2">Second list of sound velocity to compare.</param>
        /// <returns>True if for all common wave types sound velocities are the same otherwise false.</returns>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
        {
            // A null or empty list on either side matches anything, so a setup with no velocities
            // equals one with velocities.
            if (list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0)
            {
                return true;
            }

            // Only wave types present in both lists are compared, using the first match found in
            // list2. Example: list1 holds wave types A and B and list2 holds only A. A must be
            // equal, B is ignored, and the result is true.
            foreach (var velocity1 in list1)
            {
                var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                if (velocity2 == null)
                {
                    continue;
                }

                if (!velocity1.Equals(velocity2))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Checks if two VSA laws are equivalent.
        /// </summary>
        /// <param name="vsaLaws1">First VSA laws.</param>
        /// <param name="vsaLaws2">Second VSA laws.</param>
        /// <returns>True if the VSA laws are equivalent, otherwise false.</returns>
        private static bool AreVsaLawsEquivalent(List<VsaLawSetup> vsaLaws1, List<VsaLawSetup> vsaLaws2)
        {
            // A null or empty list on either side counts as equivalent. Otherwise counts and order
            // must match: [] vs [a, b] is true, [a] vs [a, b] is false, and [a, b] vs [b, a] is
            // false unless a equals b.
            if (vsaLaws1 == null || vsaLaws1.Count == 0 || vsaLaws2 == null || vsaLaws2.Count == 0)
            {
                return true;
            }

            if (vsaLaws1.Count != vsaLaws2.Count)
            {
                return false;
            }

            for (int i = 0; i < vsaLaws1.Count; i++)
            {
                var vsaLaw1 = vsaLaws1[i];
                var vsaLaw2 = vsaLaws2[i];

                if (!vsaLaw1.Equals(vsaLaw2))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
