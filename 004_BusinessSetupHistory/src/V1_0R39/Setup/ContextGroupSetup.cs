/*
 * Describes one acquisition group: gain, A-scan window, pulse, filter, beam formation,
 * calibration, alarms, sizing and its list of per-context setups. Equality runs in stages. The
 * contexts must match in order first, then a large block of scalar and enum fields is checked, and
 * finally reference gain, the five optional beam setups and the alarms are folded into the result.
 * Doubles and the long A-scan values are compared within BusinessSetup.DoublePrecision and the
 * other fields exactly. ConnectorTechnology and ComplianceSetup take no part in equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R39.Setup.Alarm;
using BusinessSetupHistory.V1_0R39.Setup.Calibration;
using BusinessSetupHistory.V1_0R39.Setup.Conventional;
using BusinessSetupHistory.V1_0R39.Setup.Enums;
using BusinessSetupHistory.V1_0R39.Setup.FocalLaws;
using PulseWidthType = BusinessSetupHistory.V1_0R39.Setup.Enums.PulseWidthType;

namespace BusinessSetupHistory.V1_0R39.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public long AScanStart;
        public long AScanRange;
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
        public InspectionTechnique InspectionTechnique;
        public RectificationType RectificationType;
        /// <summary>
        /// Filter, ContextSetups and Alarms start non-null, which Equals relies on when it calls
        /// Filter.Equals and SequenceEqual on this side directly.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// Any of the five beam setups may be null. Equals treats two nulls as equal and a single
        /// null as a mismatch.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// This field is nullable and compared with ==, so null matches only null and a value
        /// matches only the same value.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public bool IsAutoNumberOfPoints;
        public double SmoothingFilter;
        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Context lists are compared first and in order, so the same contexts in a different
            // order make the groups unequal.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
                return false;

            // ID must match exactly. PulseWidth is ignored when both sides are Auto, while any
            // other type needs the same type and widths within DoublePrecision. For example, Auto
            // with 50 and Auto with 100 are equal, but a non-Auto type with 50 against 100 is not.
            var result = (ID == other.ID &&
                          Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                          Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
                          AScanPointQuantity == other.AScanPointQuantity &&
                          IsVideoFilterEnabled == other.IsVideoFilterEnabled &&
                          AveragingFactor == other.AveragingFactor &&
                          TransceiverMode == other.TransceiverMode &&
                          Filter.Equals(other.Filter) &&
                          WaveType == other.WaveType &&
                          GroupTechnology == other.GroupTechnology &&
                          ConnectorIdentifier == other.ConnectorIdentifier &&
                          BeamFormationType == other.BeamFormationType &&
                          AScanExtraRangeType == other.AScanExtraRangeType &&
                          ((PulseWidthType == Enums.PulseWidthType.Auto && PulseWidthType == other.PulseWidthType) || (Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision) &&
                                                                                                                       PulseWidthType == other.PulseWidthType)) &&
                          AScanSynchronization == other.AScanSynchronization &&
                          Equals(CalibrationState, other.CalibrationState) &&
                          IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                          Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision) &&
                          InspectionTechnique == other.InspectionTechnique &&
                          RectificationType == other.RectificationType &&
                          Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision) &&
                          SizingType == other.SizingType);

            // ReferenceGain counts only when both groups have one. HasAReferenceGain itself must
            // already match above, so when neither has one the stored values are ignored.
            if (HasAReferenceGain && other.HasAReferenceGain)
                result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);

            // Each ?. and ?? pair compares through this side's Equals when it has a beam setup.
            // Otherwise it requires the other side to be null as well.
            result &= ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null;
            result &= SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null;
            result &= LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
            result &= CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
            result &= CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;
            // Alarms compare in full and in order, so 3 alarms here and 2 there never match.
            result &= Alarms.SequenceEqual(other.Alarms);
                      
            return result;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
