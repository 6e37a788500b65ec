/*
 * Holds the settings of one context group: gains, the A-scan window, wedge delay and sound
 * velocity, pulse and filter settings, technology and beam formation, calibration state, alarms,
 * sizing and its per-context setups. Equality compares the context setups first and returns at
 * once if they differ. It then folds the scalar, enum and nested comparisons into one result,
 * comparing most doubles approximately. The reference gain and the five optional beam setups are
 * added in later steps, and each step is skipped once the result is already false.
 */
namespace BusinessSetupHistory.V1_0R41.Setup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Math;
    using BusinessSetupHistory.V1_0R41.Setup.Alarm;
    using BusinessSetupHistory.V1_0R41.Setup.Calibration;
    using BusinessSetupHistory.V1_0R41.Setup.Conventional;
    using BusinessSetupHistory.V1_0R41.Setup.Enums;
    using BusinessSetupHistory.V1_0R41.Setup.FocalLaws;

    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        #region Members

        public uint ID;

        /// <summary>
        /// Gain and most other doubles are compared with the one-argument AreApproximatelyEqual
        /// extension, not with BusinessSetup.DoublePrecision.
        /// </summary>
        public double Gain;

        public bool HasAReferenceGain;

        /// <summary>
        /// Compared only when HasAReferenceGain is true on both objects; otherwise Equals ignores
        /// this value entirely.
        /// </summary>
        public double ReferenceGain;

        public double SoftGain;

        public long AScanStart;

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

        /// <summary>
        /// Equals calls Filter.Equals on this object's value without a null check, so this field is
        /// expected to hold an instance.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        public WaveType WaveType;

        public Technology GroupTechnology;

        public uint ConnectorIdentifier;

        public Technology ConnectorTechnology;

        /// <summary>
        /// Each of the five beam setups may be null. Equals checks every one of them, whatever
        /// BeamFormationType says, treating two nulls as equal and a null against an instance as
        /// unequal.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        public SectorialBeamFormationSetup SectorialBeamSetup;

        public LinearBeamFormationSetup LinearBeamSetup;

        public CompoundBeamFormationSetup CompoundBeamSetup;

        public CustomBeamFormationSetup CustomBeamSetup;

        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Compared with Nullable Equals, so two missing synchronizations match and a missing one
        /// never matches a set one.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Compared through object.Equals, so two null calibration states match, a null never
        /// matches a set one, and otherwise CalibrationState's own Equals decides.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;

        public List<ContextSetup> ContextSetups = new List<ContextSetup>();          

        public InspectionTechnique InspectionTechnique;

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public double SmoothingFilter;

        public SizingType SizingType;

        public ComplianceSetup ComplianceSetup;
        #endregion Members

        #region IEquatable
        public bool Equals(ContextGroupSetup other)
        {
            bool res;

            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Context setups are compared first, in list order, using each element's Equals; a
            // difference in count or in any element returns false before the other fields are
            // read. SequenceEqual needs both lists to be non-null.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // Alarms are compared in full and in list order, so 3 alarms against 2 never match.
            // PulseWidth counts
            // only when the type is not Auto. ProgrammedAScanStart, ProgrammedAScanRange,
            // ConnectorTechnology and ComplianceSetup take no part in the comparison.
            res = ID.Equals(other.ID) &&
                Gain.AreApproximatelyEqual(other.Gain) &&
                AScanStart.AreApproximatelyEqual(other.AScanStart) &&
                AScanRange.AreApproximatelyEqual(other.AScanRange) &&
                WedgeDelay.AreApproximatelyEqual(other.WedgeDelay) &&
                SoundVelocity.AreApproximatelyEqual(other.SoundVelocity) &&
                RejectionLevel.AreApproximatelyEqual(other.RejectionLevel) &&
                ReferenceAmplitude.AreApproximatelyEqual(other.ReferenceAmplitude) &&
                HasAReferenceGain == other.HasAReferenceGain &&
                AScanPointQuantity.Equals(other.AScanPointQuantity) &&
                IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                AveragingFactor.Equals(other.AveragingFactor) &&
                TransceiverMode == other.TransceiverMode &&
                InspectionTechnique == other.InspectionTechnique &&
                RectificationType == other.RectificationType &&
                 Filter.Equals(other.Filter)
                 &&
                WaveType == other.WaveType &&
                GroupTechnology == other.GroupTechnology &&
                ConnectorIdentifier == other.ConnectorIdentifier &&
                BeamFormationType == other.BeamFormationType &&
                AScanExtraRangeType == other.AScanExtraRangeType &&
                PulseWidthType == other.PulseWidthType &&
                (PulseWidthType == PulseWidthType.Auto || PulseWidth.AreApproximatelyEqual(other.PulseWidth)) &&
                  AScanSynchronization.Equals(other.AScanSynchronization) &&
                  object.Equals(CalibrationState, other.CalibrationState) &&
                  Alarms.SequenceEqual(other.Alarms)
                  &&
                  IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                  SmoothingFilter.AreApproximatelyEqual(other.SmoothingFilter) &&
                  SoftGain.AreApproximatelyEqual(other.SoftGain) &&
                  SizingType == other.SizingType;

            // The reference gain counts only when both groups have one. If only one side has it,
            // the HasAReferenceGain comparison has already made res false; if neither has it,
            // differing ReferenceGain values are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                res = res && ReferenceGain.AreApproximatelyEqual(other.ReferenceGain);
            }

            // When this side is non-null, its Equals decides. When this side is null, the
            // null-conditional call yields null and ?? falls back to testing whether the other
            // side is null too; for example, null here against an instance there gives false.
            res = res && (ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup is null);
            res = res && (SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup is null);
            res = res && (LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup is null);
            res = res && (CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup is null);
            res = res && (CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup is null);

            return res;
        }

        /// <summary>
        /// An argument that is not a ContextGroupSetup becomes null through the as cast, and the
        /// typed Equals then returns false.
        /// </summary>
        public override bool Equals(object other)
        {
            return this.Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion IEquatable
    }
}
