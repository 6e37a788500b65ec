/*
 * Holds the settings shared by a group of total focusing method contexts: the contexts,
 * computation zone, pulser and receiver apertures, wave types, gains, sound velocities, gates,
 * compliance, white noise filter and VSA laws. Equals compares every setting, either exactly or
 * within a tolerance, but a null or empty velocity or VSA law list on either side matches
 * anything. Clone returns a copy whose contexts, wave-type lists, gates and firing laws are new
 * objects, while some nested setups stay shared with the source. GetHashCode uses only Identifier,
 * which Equals compares exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BaseUtil.Net.Math;
using SetupHistoryConverter;
using BusinessSetupHistory.V1_0R47.Setup.Enums;
namespace BusinessSetupHistory.V1_0R47.Setup.TotalFocusingMethod
{
    public class TotalFocusingMethodContextGroupSetups : IEquatable<TotalFocusingMethodContextGroupSetups>
    {
        #region Fields

        public int Identifier;
	    public double IndexOffset;
	    /// <summary>
	    /// Compared in list order, so reordering contexts changes equality; Clone copies each
	    /// context through its own Clone.
	    /// </summary>
	    public List<TotalFocusingMethodContextSetup> ContextSetups;
	    public TotalFocusingMethodComputationZoneSetup ComputationZoneSetup;
	    public int FullMatrixCaptureSettingsIdentifier; // First tfm setup Identifier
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
	    /// <summary>
	    /// Starts as an empty area, so a new group never holds null here; Clone leaves this
	    /// reference shared with the source.
	    /// </summary>
	    public UncalibratedAreaSetup UncalibratedArea = new UncalibratedAreaSetup();
	    public List<SoundVelocitySetup> SoundVelocities;
	    public double ScattererAngle;
	    public bool IsScattererDirectional;
	    /// <summary>
	    /// Starts empty, giving Equals the non-null list it needs. Clone sets the copy's list to
	    /// null when the source's list is null.
	    /// </summary>
	    public List<BoxGateSetup> GateSetups = new List<BoxGateSetup>();
	    public ComplianceSetup ComplianceSetup;
	    public double ReferenceAmplitude;
	    public bool IsTcgCalibrated;
	    public TfmDataSource DataSource;
	    public TfmMode TfmMode;
	    public bool IsEnvelopeEnabled;
	    public PhaseCoherenceConfigurationBackupSetup PhaseCoherenceBackup;
	    public VsaFiringLawSetup VsaFiringLaw;
	    public List<VsaLawSetup> VsaLaws;
	    public double WhiteNoiseFilterQuantile;
	    public double WhiteNoiseFilterThreshold;
	    public bool WhiteNoiseFilterEnabled;
	    public bool UseMaterialAttenuationCoefficientsForAim;

	    #endregion

        #region Equatable

        /// <summary>
        /// Doubles are compared within the default Comparison tolerance, except ReferenceAmplitude
        /// and ReferenceGain, which use the tighter 1e-14. ContextSetups, both wave-type lists and
        /// ComplianceSetup match when null on both sides. GateSetups is dereferenced, so it must
        /// be non-null on both sides.
        /// </summary>
        public bool Equals(TotalFocusingMethodContextGroupSetups other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Doubles given no third argument use Comparison's default tolerance.
            // HasAReferenceGain must match here, while ReferenceGain itself is folded in below
            // only when both sides have one.
            var isEqual = Identifier == other.Identifier
                       && Comparison.AreApproximatelyEqual(IndexOffset, other.IndexOffset)
                       && AreSameSequences(ContextSetups, other.ContextSetups)
                       && Equals(ComputationZoneSetup, other.ComputationZoneSetup)
                       && Equals(FullMatrixCaptureSettingsIdentifier, other.FullMatrixCaptureSettingsIdentifier)
                       && RectificationType == other.RectificationType
                       && AreSameSequences(WaveTypesInTransmission, other.WaveTypesInTransmission)
                       && AreSameSequences(WaveTypesInReception, other.WaveTypesInReception)
                       && InspectionTechnique == other.InspectionTechnique
                       && Comparison.AreApproximatelyEqual(Gain, other.Gain)
                       && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain)
                       && HasAReferenceGain == other.HasAReferenceGain
                       && AreSameVelocities(SoundVelocities, other.SoundVelocities)
                       && Comparison.AreApproximatelyEqual(ScattererAngle, other.ScattererAngle)
                       && IsScattererDirectional == other.IsScattererDirectional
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
                       && Equals(PhaseCoherenceBackup, other.PhaseCoherenceBackup)
                       && TfmMode == other.TfmMode
                       && IsEnvelopeEnabled == other.IsEnvelopeEnabled
                       && Equals(VsaFiringLaw, other.VsaFiringLaw)
                       && AreVsaLawsEquivalent(VsaLaws, other.VsaLaws)
                       && Comparison.AreApproximatelyEqual(WhiteNoiseFilterQuantile, other.WhiteNoiseFilterQuantile)
                       && Comparison.AreApproximatelyEqual(WhiteNoiseFilterThreshold, other.WhiteNoiseFilterThreshold)
                       && WhiteNoiseFilterEnabled == other.WhiteNoiseFilterEnabled
                       && UseMaterialAttenuationCoefficientsForAim == other.UseMaterialAttenuationCoefficientsForAim;

            // Example: with both flags false, ReferenceGain values of 6.0 and 9.0 leave isEqual
            // unchanged; with both flags true, the same values make it false. Once isEqual is
            // false, &= keeps it false.
            if (HasAReferenceGain && other.HasAReferenceGain)
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, 1e-14);

            return isEqual;
        }

        /// <summary>
        /// Two nulls match and one null never does. Otherwise items are compared pairwise in order,
        /// so [a, b] and [b, a] differ unless a equals b.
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
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            // Because of the exact-type check, a derived instance never equals a base instance
            // through this overload.
            if (obj.GetType() != GetType())
                return false;

            return Equals((TotalFocusingMethodContextGroupSetups)obj);
        }

        public override int GetHashCode()
        {
            // Consistent with Equals because Equals compares Identifier exactly.
            return Identifier;
        }

        #endregion

        #region Clone

        /// <summary>
        /// MemberwiseClone first copies every field. Any reference field not reassigned below, such
        /// as UncalibratedArea, ComplianceSetup or PhaseCoherenceBackup, still points at the
        /// source's object.
        /// </summary>
        public TotalFocusingMethodContextGroupSetups Clone(int? identifier = null)
	    {
			var clone = (TotalFocusingMethodContextGroupSetups)MemberwiseClone();

	        // Example: Clone(7) on a group with Identifier 3 yields Identifier 7, so the copy
	        // neither equals nor hashes like the source; Clone() keeps 3.
	        if (identifier != null)
	            clone.Identifier = identifier.Value;

			// A null source list stays null from the memberwise copy. Otherwise each context is
			// cloned, so editing the copy's offsets or sizing curves leaves the source untouched.
			if (ContextSetups != null)
			{
			    clone.ContextSetups = new List<TotalFocusingMethodContextSetup>();
				foreach (var contextSetup in ContextSetups)
				{
				    var clonedContextSetup = contextSetup.Clone();
					clone.ContextSetups.Add(clonedContextSetup);
				}
			}

			clone.ComputationZoneSetup = ComputationZoneSetup?.Clone();

	        if (WaveTypesInTransmission != null)
	            clone.WaveTypesInTransmission = new List<WaveType>(WaveTypesInTransmission);

	        if (WaveTypesInReception != null)
	            clone.WaveTypesInReception = new List<WaveType>(WaveTypesInReception);

            // Only the list is new; it holds the same SoundVelocitySetup instances as the source,
            // so editing one of them changes both groups.
            if (SoundVelocities != null)
	            clone.SoundVelocities = new List<SoundVelocitySetup>(SoundVelocities);

			// Each gate is copied, so adding, removing or editing gates on the clone leaves the
			// source's gates as they are.
			clone.GateSetups = GateSetups?.Select(g => new BoxGateSetup { Id = g.Id, Enabled = g.Enabled, Threshold = g.Threshold, DepthStart = g.DepthStart, DepthEnd = g.DepthEnd, IndexStart = g.IndexStart, IndexEnd = g.IndexEnd }).ToList();

			// VsaFiringLawSetup.Clone copies value fields only, so the result shares nothing with
			// the source.
			if (VsaFiringLaw != null)
				clone.VsaFiringLaw = VsaFiringLaw.Clone();

			// Cloning each law gives it a new output list holding the same items as the source
			// law.
			if (VsaLaws != null)
			{
				clone.VsaLaws = new List<VsaLawSetup>();
				foreach (var vsaLaw in VsaLaws)
					clone.VsaLaws.Add(vsaLaw.Clone());
			}			

			return clone;
		}

        #endregion

        #region Private

        /// <summary>
        /// Detects whether the two lists of <see cref="SoundVelocitySetup"/> are the same.
        /// If one of the lists is null or empty, the function returns true.
        /// </summary>
        private static bool AreSameVelocities(IReadOnlyList<SoundVelocitySetup> list1, IReadOnlyList<SoundVelocitySetup> list2)
            => list1 == null || list1.Count == 0 || list2 == null || list2.Count == 0
               || list1.All(velocity1 =>
               {
                   // Only the first entry in list2 with the same wave type is checked, and only
                   // list1 is walked. Example: list1 {A, B} against list2 {A} compares just the A
                   // entries and lets B pass, and list1 {A} against list2 {A, B} never looks at B.
                   var velocity2 = list2.FirstOrDefault(v => v.WaveType == velocity1.WaveType);
                   return velocity2 == null || velocity1.Equals(velocity2);
               });

        /// <summary>
        /// Detects whether the two lists of <see cref="VsaLawSetup"/> are equivalent. Meaning, if one of the lists is null or empty, the function returns <see langword="true"/>.
        /// Lists of different counts are not equivalent.
        /// </summary>
        private static bool AreVsaLawsEquivalent(List<VsaLawSetup> vsaLaws1, List<VsaLawSetup> vsaLaws2)
        {
            if (vsaLaws1 == null || vsaLaws1.Count == 0 || vsaLaws2 == null || vsaLaws2.Count == 0)
            {
                return true;
            }
            if (vsaLaws1.Count != vsaLaws2.Count)
            {
                return false;
            }

            // Laws are matched by position, so [a, b] against [b, a] differs unless a equals b.
            for (int i = 0; i < vsaLaws1.Count; i++)
            {
                VsaLawSetup vsaLawSetup1 = vsaLaws1[i];
                VsaLawSetup vsaLawSetup2 = vsaLaws2[i];

                if (vsaLawSetup1.Equals(vsaLawSetup2) == false)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
    }
}
