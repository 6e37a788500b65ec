/*
 * Holds the settings of one group of contexts: gain, the A-scan window, pulser and filter
 * settings, wave type, beam formation, calibration, sizing and sample information. Equality
 * compares the ContextSetups list in order first and returns early on a difference. It then folds
 * the scalar and nested settings into one flag. Some fields count only under conditions, so two
 * groups can be equal while some of their stored values differ.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using BusinessSetupHistory.V1_0R46.Setup.Calibration;
using SetupHistoryConverter;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R46.Setup.Conventional;
using BusinessSetupHistory.V1_0R46.Setup.Enums;
using BusinessSetupHistory.V1_0R46.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R46.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// Filter is created with the group because equality calls Filter.Equals on it directly.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        /// <summary>
        /// A-scan start and range are longs. The approximate comparison below receives them after
        /// an implicit conversion to double.
        /// </summary>
        public long AScanStart;
        /// <summary>
        /// The programmed start and range are stored but are not part of equality.
        /// </summary>
        public long ProgrammedAScanStart;
        public long AScanRange;
        public long ProgrammedAScanRange;
        public AscanExtraRangeType AScanExtraRangeType;
        public double WedgeDelay;
        public double SoundVelocity;
        public double PulseWidth;
        public double RejectionLevel;
        public double ReferenceAmplitude;
        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        public TransceiverMode TransceiverMode;
        public RectificationType RectificationType;
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        /// <summary>
        /// ConnectorTechnology is not part of equality; only ConnectorIdentifier and
        /// GroupTechnology are compared.
        /// </summary>
        public Technology ConnectorTechnology;
        /// <summary>
        /// The five beam formation setups are null until they are assigned; equality below handles
        /// null on either side.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable: the == comparison treats two nulls as equal and null against a value as
        /// unequal.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;
        /// <summary>
        /// ComplianceSetup is not part of this class's equality.
        /// </summary>
        public ComplianceSetup ComplianceSetup;
        public AscanSampleInformation AscanSampleInformation;
        public MergedBScanWindowSetup MergedBScanWindow;

        /// <summary>
        /// Return true if objects are equals
        /// </summary>
        /// <param name="other"></param>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The contexts are compared element by element in order with ContextSetup.Equals, so a
            // different count or order makes the groups unequal.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // Doubles, and the longs converted to double, match within
            // BusinessSetup.DoublePrecision, while enums, flags and counters must match exactly.
            // PulseWidth counts only when PulseWidthType is not Auto. Because the types already
            // had to match, two Auto groups with widths 50 and 100 still compare equal.
            // CalibrationState goes through the static object.Equals, so two nulls match.
            var asAreEqual =
                this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel,
                    BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude,
                    BusinessSetup.DoublePrecision) && HasAReferenceGain == other.HasAReferenceGain &&
                AScanPointQuantity == other.AScanPointQuantity &&
                IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                AveragingFactor == other.AveragingFactor &&
                TransceiverMode == other.TransceiverMode &&
                InspectionTechnique == other.InspectionTechnique &&
                RectificationType == other.RectificationType &&
                Filter.Equals(other.Filter) &&
                WaveType == other.WaveType &&
                GroupTechnology == other.GroupTechnology &&
                ConnectorIdentifier == other.ConnectorIdentifier &&
                BeamFormationType == other.BeamFormationType &&
                AScanExtraRangeType == other.AScanExtraRangeType &&
                PulseWidthType == other.PulseWidthType &&
                ((PulseWidthType == PulseWidthType.Auto) || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                AScanSynchronization == other.AScanSynchronization &&
                Equals(CalibrationState, other.CalibrationState)
                && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision)
                && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision) &&
                SizingType == other.SizingType;

            // HasAReferenceGain already had to match above, so this branch is the case where both
            // are true. When both are false, ReferenceGain values such as 3 and 5 are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                asAreEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain,
                    BusinessSetup.DoublePrecision);
            }

            // When this side is null, the check holds only if the other side is null too;
            // otherwise the nested Equals decides. The same rule applies to every optional child
            // below.
            asAreEqual &= ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ??
                          other.ConventionalBeamSetup == null;
            asAreEqual &= SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ??
                          other.SectorialBeamSetup == null;
            asAreEqual &= LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
            asAreEqual &= CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
            asAreEqual &= CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;
            asAreEqual &= AscanSampleInformation?.Equals(other.AscanSampleInformation) ?? other.AscanSampleInformation == null;
            asAreEqual &= MergedBScanWindow?.Equals(other.MergedBScanWindow) ?? other.MergedBScanWindow == null;

            return asAreEqual;
        }

        public override bool Equals(object other)
        {
            var p = other as ContextGroupSetup;
            return Equals(p);
        }

        public override int GetHashCode()
        {
            // A constant hash keeps equal groups on equal hash codes despite the approximate
            // comparisons, but every group lands in the same hash bucket.
            return 0;
        }
    }
}
