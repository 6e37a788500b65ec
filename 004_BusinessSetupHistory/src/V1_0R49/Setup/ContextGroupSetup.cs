/*
 * Describes one group of acquisition contexts: pulse and receive settings, the A-scan window, the
 * filter, one optional setup for each kind of beam formation, calibration and sizing state, and
 * the ContextSetup list it owns. DeviceSetup compares its groups through SequenceEqual, which
 * calls this Equals for each pair. Equals checks the child contexts first, then a long chain of
 * scalar settings, then each nullable sub-setup. Doubles and the long A-scan positions are
 * compared within BusinessSetup.DoublePrecision, while enums, flags and counts must match exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R49.Setup.Calibration;
using BusinessSetupHistory.V1_0R49.Setup.Conventional;
using BusinessSetupHistory.V1_0R49.Setup.Enums;
using BusinessSetupHistory.V1_0R49.Setup.FocalLaws;
using static BusinessSetupHistory.V1_0R49.Setup.BusinessSetup;

namespace BusinessSetupHistory.V1_0R49.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        #region Class Members

        /// <summary>Acquisition parameters</summary>
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        /// <summary>
        /// Equals compares this value only when both sides have HasAReferenceGain set.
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
        /// <summary>
        /// Equals ignores this value when PulseWidthType is Auto.
        /// </summary>
        public double PulseWidth;
        public double RejectionLevel;

        /// <summary> The reference amplitude for amplitude curve calibration (in %) </summary>
        public double ReferenceAmplitude;

        /// <summary> Context groups of the setup </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public uint AScanPointQuantity;
        public bool IsVideoFilterEnabled;
        public uint AveragingFactor;
        public TransceiverMode TransceiverMode;
        public RectificationType RectificationType;
        public FilterSetup Filter = new FilterSetup();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;

        /// <summary>Beam forming acquisition parameters</summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        /// Any of these beam-formation setups may be null. Equals treats two nulls as equal and a
        /// null on one side only as different.
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public CustomBeamFormationSetup CustomBeamSetup;

        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Equals compares this with ==, so null matches only null, and null against a value counts
        /// as different.
        /// </summary>
        public uint? AScanSynchronization; // optional

        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;

        public ComplianceSetup ComplianceSetup;
        public AscanSampleInformation AscanSampleInformation;
        public MergedBScanWindowSetup MergedBScanWindow; // optional

        #endregion

        #region Comparison

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // The child contexts are compared in order before anything else, and a mismatch
            // returns at once without evaluating the long scalar chain.
            bool ret = ContextSetups.SequenceEqual(other.ContextSetups);

            if (!ret)
                return false;

            // AScanStart and AScanRange are longs that are widened to double for the tolerance
            // helper. PulseWidth counts only when PulseWidthType is not Auto, and because
            // PulseWidthType equality is tested just before it, both sides share that type at that
            // point. ProgrammedAScanStart, ProgrammedAScanRange, ConnectorTechnology and
            // ComplianceSetup do not take part in this comparison.
            ret = this.ID == other.ID &&
                  Comparison.AreApproximatelyEqual(this.Gain, other.Gain, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.AScanStart, other.AScanStart, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.AScanRange, other.AScanRange, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.WedgeDelay, other.WedgeDelay, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.SoundVelocity, other.SoundVelocity, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.RejectionLevel, other.RejectionLevel, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.ReferenceAmplitude, other.ReferenceAmplitude, DoublePrecision) &&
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
                  (this.PulseWidthType == PulseWidthType.Auto ||
                   Comparison.AreApproximatelyEqual(this.PulseWidth, other.PulseWidth, DoublePrecision)) &&
                  this.AScanSynchronization == other.AScanSynchronization &&
                  Equals(this.CalibrationState, other.CalibrationState) &&
                  this.IsAutoNumberOfPoints == other.IsAutoNumberOfPoints &&
                  Comparison.AreApproximatelyEqual(this.SmoothingFilter, other.SmoothingFilter, DoublePrecision) &&
                  Comparison.AreApproximatelyEqual(this.SoftGain, other.SoftGain, DoublePrecision) &&
                  this.SizingType == other.SizingType;

            // If only one side flags a reference gain, the HasAReferenceGain test in the chain
            // above has already made the result false.
            if (this.HasAReferenceGain && other.HasAReferenceGain)
            {
                ret &= Comparison.AreApproximatelyEqual(this.ReferenceGain, other.ReferenceGain, DoublePrecision);
            }

            // Each optional sub-setup follows the same pattern: the same reference, including both
            // null, counts as equal. Otherwise this side must be non-null, and its own Equals
            // decides.
            ret &= ReferenceEquals(this.ConventionalBeamSetup, other.ConventionalBeamSetup) ||
                   ((this.ConventionalBeamSetup != null) && this.ConventionalBeamSetup.Equals(other.ConventionalBeamSetup));

            ret &= ReferenceEquals(this.SectorialBeamSetup, other.SectorialBeamSetup) ||
                   ((this.SectorialBeamSetup != null) && this.SectorialBeamSetup.Equals(other.SectorialBeamSetup));

            ret &= ReferenceEquals(this.LinearBeamSetup, other.LinearBeamSetup) || ((this.LinearBeamSetup != null) &&
                                                                                    this.LinearBeamSetup.Equals(other.LinearBeamSetup));

            ret &= ReferenceEquals(this.CompoundBeamSetup, other.CompoundBeamSetup) ||
                   ((this.CompoundBeamSetup != null) && this.CompoundBeamSetup.Equals(other.CompoundBeamSetup));

            ret &= ReferenceEquals(this.CustomBeamSetup, other.CustomBeamSetup) ||
                   ((this.CustomBeamSetup != null) && this.CustomBeamSetup.Equals(other.CustomBeamSetup));

            ret &= ReferenceEquals(this.AscanSampleInformation, other.AscanSampleInformation) ||
                   ((this.AscanSampleInformation != null) && this.AscanSampleInformation.Equals(other.AscanSampleInformation));

            ret &= ReferenceEquals(this.MergedBScanWindow, other.MergedBScanWindow) ||
                   ((this.MergedBScanWindow != null) && this.MergedBScanWindow.Equals(other.MergedBScanWindow));


            return ret;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            // Constant hash: every group collides, so set and dictionary lookups fall back to
            // Equals for each entry.
            return 0;
        }

        #endregion
    }
}
