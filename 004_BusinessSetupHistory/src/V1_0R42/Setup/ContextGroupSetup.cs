/*
 * Describes one context group: its gain, A-scan window, timing, filtering, beam formation,
 * calibration and alarms, plus its list of per-context setups. Equals first requires the context
 * lists to match element by element. It then checks the scalar and enum fields, most doubles
 * within BusinessSetup.DoublePrecision. Last, it folds in the reference gain and the five optional
 * beam setups using null-aware rules.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R42.Setup.Alarm;
using BusinessSetupHistory.V1_0R42.Setup.Calibration;
using BusinessSetupHistory.V1_0R42.Setup.Conventional;
using BusinessSetupHistory.V1_0R42.Setup.Enums;
using BusinessSetupHistory.V1_0R42.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R42.Setup.PhasedArray;

namespace BusinessSetupHistory.V1_0R42.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Compared by calling FilterSetup.Equals on this instance's value, so it must be non-null
        /// when Equals runs.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// Alarms must match one to one in list order, so the same alarms in a different order make
        /// two groups unequal.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public uint ID;
        public double Gain;
        /// <summary>
        /// When this is false on both sides, Equals ignores ReferenceGain.
        /// </summary>
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        /// <summary>
        /// Compared after conversion to float. Values up to 16,777,216 convert exactly; above that,
        /// neighbouring longs can become the same float and compare equal.
        /// </summary>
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
        /// <summary>
        /// Each beam setup may be null. Equals treats two nulls as equal and a single null as a
        /// mismatch.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// With nullable uint, == is true when both sides are null or both hold the same number.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;

        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;

        /// <summary>
        /// Null gives false and the same reference gives true before any field is read.
        /// </summary>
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

            // Checked before the field comparison so that a mismatch in the nested contexts
            // returns at once. SequenceEqual also fails when the two lists differ in length.
            if (!this.ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // AScanStart and AScanRange are longs compared after conversion to float. Alarms
            // compare in full and in list order, so 2 and 3 alarms never match. PulseWidth is
            // skipped when PulseWidthType is Auto.
            // Because the types must already be equal, both sides are Auto in that case.
            bool areEqual = this.ID == other.ID &&
                Comparison.AreApproximatelyEqual(this.Gain, other.Gain, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual((float)this.AScanStart, (float)other.AScanStart, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual((float)this.AScanRange, (float)other.AScanRange, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(this.SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision) &&
                Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision) &&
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
                this.SizingType == other.SizingType;

            // Reference gains count only when both sides have one. HasAReferenceGain must already
            // be equal, so two groups without a reference gain match whatever ReferenceGain holds,
            // for example 3.0 and 7.5.
            if (this.HasAReferenceGain && other.HasAReferenceGain)
            {
                areEqual &= Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // If this side is null, ?. yields null and ?? then requires the other side to be null
            // too. If this side is set, its own Equals decides. The &= operator evaluates every
            // one of these lines even after a mismatch.
            areEqual &= this.ConventionalBeamSetup?.Equals(other.ConventionalBeamSetup) ?? other.ConventionalBeamSetup == null;
            areEqual &= this.SectorialBeamSetup?.Equals(other.SectorialBeamSetup) ?? other.SectorialBeamSetup == null;
            areEqual &= this.LinearBeamSetup?.Equals(other.LinearBeamSetup) ?? other.LinearBeamSetup == null;
            areEqual &= this.CompoundBeamSetup?.Equals(other.CompoundBeamSetup) ?? other.CompoundBeamSetup == null;
            areEqual &= this.CustomBeamSetup?.Equals(other.CustomBeamSetup) ?? other.CustomBeamSetup == null;

            return areEqual;
        }

        /// <summary>
        /// The as cast turns any argument that is not a ContextGroupSetup into null, which the
        /// typed overload answers with false.
        /// </summary>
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
