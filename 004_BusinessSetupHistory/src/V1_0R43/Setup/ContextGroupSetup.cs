/*
 * Holds the settings of one context group as public fields and defines value equality over them.
 * Equals checks the nested ContextSetups list first. It then runs one chain of field comparisons,
 * and finishes with the reference gain and the optional beam-formation and A-scan sample objects.
 * Doubles and the A-scan start and range go through Comparison.AreApproximatelyEqual, while
 * identifiers, flags and enumerations must match exactly. Nested objects are compared through
 * their own Equals, so changing those types changes which groups count as equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R43.Setup.Alarm;
using BusinessSetupHistory.V1_0R43.Setup.Calibration;
using BusinessSetupHistory.V1_0R43.Setup.Conventional;
using BusinessSetupHistory.V1_0R43.Setup.Enums;
using BusinessSetupHistory.V1_0R43.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R43.Setup {
    public class ContextGroupSetup:IEquatable<ContextGroupSetup> {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        public FilterSetup Filter = new FilterSetup();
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
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        public uint? AScanSynchronization;
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public CalibrationStateSetup CalibrationState;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;
        public AscanSampleInformation AscanSampleInformation;

        /// <summary>
        /// Returns false for null and true for the same instance before any field is read.
        /// ProgrammedAScanStart, ProgrammedAScanRange, ConnectorTechnology and ComplianceSetup are
        /// not read here, so two groups that differ only in those fields are equal.
        /// </summary>
        public bool Equals(ContextGroupSetup other) {
            if (other == null) {
                return false;
            }
            if (ReferenceEquals(this, other)) {
                return true;
            }

            // Nested contexts must match one for one, in list order, through ContextSetup.Equals.
            // The same contexts stored in a different order make the groups unequal, and a length
            // mismatch returns false before any other field is read.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) return false;

            // PulseWidthType is already equal on both sides when the Auto test runs, so an Auto
            // pulse width is not compared. Alarms are compared in full and in list order, so 3
            // and 5 alarms never match.
            var compare = ID == other.ID &&
                          Comparison.AreApproximatelyEqual(Gain, other.Gain) &&
                          Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart) &&
                          Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange) &&
                          Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay) &&
                          Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity) &&
                          Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel) &&
                          Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude) &&
                          HasAReferenceGain == other.HasAReferenceGain &&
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
                          (PulseWidthType == PulseWidthType.Auto || 
                            Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth)) &&
                          AScanSynchronization == other.AScanSynchronization &&
                          object.Equals(CalibrationState, other.CalibrationState) &&
                          Alarms.SequenceEqual(other.Alarms) &&
                          IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                          Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter) &&
                          Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain) &&
                          SizingType == other.SizingType;
            
            // ReferenceGain only counts when both sides have a reference gain. HasAReferenceGain
            // was already required to match above, so when both flags are false, groups with
            // ReferenceGain 3.0 and 7.5 still compare equal.
            compare = compare && (!(HasAReferenceGain && other.HasAReferenceGain) || 
                                  Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain));

            // Each beam-formation setup follows one rule. When this side is null, the result is
            // true only if the other side is null too. Otherwise this side's own Equals decides,
            // and it receives the other value even when that value is null. Every step is joined
            // with &&, so an earlier false is kept.
            compare = compare && (ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null);
            compare = compare && (SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null);
            compare = compare && (LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null);
            compare = compare && (CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null);
            compare = compare && (CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null);

            // AscanSampleInformation follows the same null rule as the beam setups and is the last
            // check before the result is returned.
            compare = compare && (AscanSampleInformation?.Equals(other.AscanSampleInformation) ?? other.AscanSampleInformation == null);

            return compare;
        }

        public override bool Equals(object other) {
            // Any object that is not a ContextGroupSetup becomes null through the as cast and so
            // compares unequal.
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }
    }
}
