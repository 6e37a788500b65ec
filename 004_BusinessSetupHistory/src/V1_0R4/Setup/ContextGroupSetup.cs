using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R4.Setup.Alarm;
using BusinessSetupHistory.V1_0R4.Setup.Calibration;
using BusinessSetupHistory.V1_0R4.Setup.Conventional;
using BusinessSetupHistory.V1_0R4.Setup.Enums;
using BusinessSetupHistory.V1_0R4.Setup.FocalLaws;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BusinessSetupHistory.V1_0R4.Setup
{
    /// <summary>
    /// Context group setup.
    /// </summary>
    public class ContextGroupSetup : System.IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Gets or sets the filter settings of this context group.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        /// Gets or sets the A-scan gain.
        /// </summary>
        public double Gain;

        /// <summary>
        /// Gets or sets the A-scan start position. A-scan start is a period of time during which none of the reception parameters are measured.
        /// </summary>
        public long AScanStart;

        /// <summary>
        /// Gets or sets the A-scan range. A-scan range is the total amount of time that the A-scan can register.
        /// </summary>
        public long AScanRange;

        /// <summary>
        /// Gets or sets the A-scan extra range type.
        /// </summary>
        public AscanExtraRangeType AScanExtraRangeType;

        /// <summary>
        /// Gets or sets the wedge delay.
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        /// Gets or sets the specimen sound velocity.
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        /// Gets or sets the pulse width.
        /// </summary>
        public double PulseWidth;

        /// <summary>
        /// Gets or sets the minimum amplitude for an echo to be considered significant.
        /// </summary>
        public double RejectionLevel;

        /// <summary>
        /// Gets or sets the configuration reference amplitude in percent of the full screen height.
        /// </summary>
        public double ReferenceAmplitude;

        /// <summary>
        /// Gets or sets the number of points in the reception.
        /// </summary>
        public uint AScanPointQuantity;

        /// <summary>
        /// Gets or sets the value indicating whether the video filter is enabled for the A-scan.
        /// </summary>
        public bool IsVideoFilterEnabled;

        /// <summary>
        /// Gets or sets the number of A-scans that are averaged to form the resulting A-scan.
        /// </summary>
        public uint AveragingFactor;

        /// <summary>
        /// Gets or sets the transceiver mode.
        /// </summary>
        public TransceiverMode TransceiverMode;

        /// <summary>
        /// Gets or sets the A-scan rectification type.
        /// </summary>
        public RectificationType RectificationType;

        /// <summary>
        /// Gets or sets the probe wave type.
        /// </summary>
        public WaveType WaveType;

        /// <summary>
        /// Technology of the first focal law.
        /// </summary>
        public Technology GroupTechnology;

        /// <summary>
        /// Gets the ordering (starting at 0) of the context group in its encoder group.
        /// </summary>
        public uint ID;
        
        /// <summary>
        /// Connector identifier.
        /// </summary>
        public uint ConnectorIdentifier;

        /// <summary>
        /// Gets the technology of the connector.
        /// </summary>
        public Technology ConnectorTechnology;

        /// <summary>
        /// Gets the setup for the conventional beam forming.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        /// Gets the setup for the sectorial beam forming.
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        /// Gets the setup for the linear beam forming.
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        /// Gets the setup for the compound beam forming.
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        /// <summary>
        /// Gets the beam formation type.
        /// </summary>
        public BeamFormationType BeamFormationType;

        /// <summary>
        /// Gets or sets the value indicating whether the pulse width parameter will adapt according to the beam configuration.
        /// </summary>
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Gets or sets the A-scan synchronization.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// Gets or sets calibration state.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        /// Gets or sets the context setups.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        /// <summary>
        /// Gets the list of alarms setup. It is a little odd that this is an array
        /// because the number of alarms is fixed, but this allows for flexibility
        /// in the future.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;

        public bool Equals(ContextGroupSetup other)
        {
            if (other is null) { return false; }
            if (ReferenceEquals(this, other)) { return true; }

            // Context setups are compared first and in list order, so a reordered list is unequal
            // and the longer field comparison below is skipped.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) { return false; }

            // AScanStart and AScanRange are cast to float before comparison. Above 2^24
            // (16,777,216), neighbouring longs such as 16,777,217 and 16,777,216 round to the same
            // float and compare equal. PulseWidth is ignored when PulseWidthType is Auto, and
            // PulseWidthType itself must already match. CalibrationState uses object.Equals, so
            // two nulls are equal. Alarms must have the same count and match item by item in the
            // same order.
            var equals = ID == other.ID &&
                         Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual((float)AScanStart, (float)other.AScanStart, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual((float)AScanRange, (float)other.AScanRange, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                         Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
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
                         (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision)) &&
                         AScanSynchronization == other.AScanSynchronization &&
                         object.Equals(CalibrationState, other.CalibrationState) &&
                         Alarms.SequenceEqual(other.Alarms) &&
                         IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // The beam-setup checks below run only when every scalar field already matches.
            if (!equals) { return false; }
            // Exactly one of the four beam setups may be set on this instance. The first non-null
            // one, in the order Conventional, Sectorial, Linear, Compound, is compared with the
            // matching setup on the other instance. If a later one is also set, the result is
            // unequal; if none is set, the other instance must have none either.
            if (ConventionalBeamSetup != null) {equals &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup) && SectorialBeamSetup is null && LinearBeamSetup is null && CompoundBeamSetup is null;}
            else if (SectorialBeamSetup != null) {equals &= SectorialBeamSetup.Equals(other.SectorialBeamSetup) && ConventionalBeamSetup is null && LinearBeamSetup is null && CompoundBeamSetup is null;}
            else if (LinearBeamSetup != null) {equals &= LinearBeamSetup.Equals(other.LinearBeamSetup) && ConventionalBeamSetup is null && SectorialBeamSetup is null && CompoundBeamSetup is null;}
            else if (CompoundBeamSetup != null) {equals &= CompoundBeamSetup.Equals(other.CompoundBeamSetup) && ConventionalBeamSetup is null && SectorialBeamSetup is null && LinearBeamSetup is null;}
            else { equals &= other.ConventionalBeamSetup is null && other.SectorialBeamSetup is null && other.LinearBeamSetup is null && other.CompoundBeamSetup is null; }

            return equals;
        }

        public override bool Equals(object other) { return Equals(other as ContextGroupSetup); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }
}
