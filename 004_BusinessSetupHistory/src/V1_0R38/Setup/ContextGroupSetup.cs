using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R38.Setup.Alarm;
using BusinessSetupHistory.V1_0R38.Setup.Calibration;
using BusinessSetupHistory.V1_0R38.Setup.Conventional;
using BusinessSetupHistory.V1_0R38.Setup.Enums;
using BusinessSetupHistory.V1_0R38.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R38.Setup
{
    /// <summary>
    /// Settings of one group. Equals checks its contexts, alarms and beam formations together with
    /// the scalar fields.
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public FilterSetup Filter = new FilterSetup();

        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        /// <summary>
        /// Identifier
        /// </summary>
        public UInt32 ID;

        /// <summary>
        /// [dB]
        /// </summary>
        public double Gain;

        /// <summary>
        /// ReferenceGain takes part in equality only when this flag is set on both sides.
        /// </summary>
        public bool HasAReferenceGain;

        /// <summary>
        /// [dB]
        /// </summary>
        public double ReferenceGain;

        /// <summary>
        /// [dB]
        /// </summary>
        public double SoftGain;

        /// <summary>
        /// [ns]
        /// </summary>
        public long AScanStart;

        /// <summary>
        /// [ns]
        /// </summary>
        public long AScanRange;

        public AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        /// delay in s inside the wedge
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// initial beam sound velocity [m/s]
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        /// UT pulse width in ns controlled by HW
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// [%]
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// [%]
        /// </summary>
        public double ReferenceAmplitude;

        public UInt32 AScanPointQuantity;

        public bool IsVideoFilterEnabled;

        /// <summary>
        /// Last x pulses will be averaged
        /// </summary>
        public UInt32 AveragingFactor;

        public TransceiverMode TransceiverMode;

        public RectificationType RectificationType;

        public WaveType WaveType;

        public Technology GroupTechnology;

        public UInt32 ConnectorIdentifier;

        public Technology ConnectorTechnology;

        #region BeamFormation
        /// <summary>
        /// Conventional elements used. (only when there is a conventional Connection).
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        /// Phase array variables of sectorial-type focal laws. (only when there is a active phase array Connection)
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        /// Phase array variables of linear-type focal laws. (only when there is a active phase array connection)
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        /// Phase array variables of compound-type focal laws. (only when there is a active phase array connection)
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        /// Defines a beam formation defined by the user. (only when there is a active phase array connection or a active full matrix capture connection)
        /// </summary>
        public CustomBeamFormationSetup CustomBeamSetup;

        public BeamFormationType BeamFormationType;
        #endregion BeamFormation

        public PulseWidthType PulseWidthType;

        public uint? AScanSynchronization;

        /// <summary>
        /// Compared with the static object.Equals, so null on both sides counts as equal.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

        public double SmoothingFilter;

        public SizingType SizingType;

        /// <summary>
        /// ConnectorTechnology and ComplianceSetup take no part in Equals.
        /// </summary>
        public ComplianceSetup ComplianceSetup;

        #region IEquatable
        /// <summary>
        /// Contexts are compared first and in list order, so reordered contexts make two groups
        /// unequal.
        /// </summary>
        public bool Equals(ContextGroupSetup other)
        {
            // Check for null reference
            if (other is null) return false;

            // Check for same reference
            if (ReferenceEquals(this, other)) return true;

            // Check for child relative equality
            if (!this.ContextSetups.SequenceEqual(other.ContextSetups)) return false;

            // Check for relative equality
            if (this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
                this.HasAReferenceGain == other.HasAReferenceGain &&
                this.AScanPointQuantity == other.AScanPointQuantity &&
                this.IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                this.AveragingFactor == other.AveragingFactor &&
                this.TransceiverMode == other.TransceiverMode &&
                this.InspectionTechnique == other.InspectionTechnique &&
                this.RectificationType == other.RectificationType &&
                this.Filter.Equals(other.Filter) &&
                this.WaveType == other.WaveType &&
                this.GroupTechnology == other.GroupTechnology &&
                this.ConnectorIdentifier == other.ConnectorIdentifier &&
                this.BeamFormationType == other.BeamFormationType &&
                this.AScanExtraRangeType == other.AScanExtraRangeType &&
                this.PulseWidthType == other.PulseWidthType &&
                ((this.PulseWidthType == PulseWidthType.Auto) || Comparison.AreApproximatelyEqual(this.PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                this.AScanSynchronization == other.AScanSynchronization &&
                Equals(this.CalibrationState, other.CalibrationState) &&
                this.Alarms.SequenceEqual(other.Alarms) &&
                this.IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                Comparison.AreApproximatelyEqual(this.SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SoftGain, other.SoftGain, BusinessSetup.DoublePrecision) &&
                this.SizingType == other.SizingType)
            {
                // HasAReferenceGain already matched above, so this is either both set, which
                // compares the gains, or neither set, which ignores them.
                var equals = HasAReferenceGain && other.HasAReferenceGain
                   ? Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision)
                   : true;

                // If this side's beam setup is null, the pair is equal only when the other side's
                // is null too. Otherwise the comparison uses this side's Equals.
                equals = equals && (this.ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup is null);
                equals = equals && (this.SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup is null);
                equals = equals && (this.LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup is null);
                equals = equals && (this.CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup is null);
                equals = equals && (this.CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup is null);

                return equals;
            }

            return false;
        }

        public override bool Equals(object other) => Equals(other as ContextGroupSetup);

        public override int GetHashCode() => base.GetHashCode();
        #endregion
    }
}
