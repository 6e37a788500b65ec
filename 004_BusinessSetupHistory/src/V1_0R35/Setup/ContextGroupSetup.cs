/*
 * Holds the settings of one acquisition group: gains, the A-scan window, pulse and receive
 * parameters, enumerated modes, its context setups, alarms, calibration state, compliance curve
 * and beam setups. Its Equals checks the contexts first. Next it compares doubles with
 * BusinessSetup.DoublePrecision as tolerance, enums and flags exactly, and nested setups through
 * their own Equals. Last, it checks the beam setup chosen by which beam field is set. PulseWidth
 * and ReferenceGain count only when their mode and flag fields call for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Math = BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R35.Setup.Alarm;
using BusinessSetupHistory.V1_0R35.Setup.Calibration;
using BusinessSetupHistory.V1_0R35.Setup.Conventional;
using BusinessSetupHistory.V1_0R35.Setup.Enums;
using BusinessSetupHistory.V1_0R35.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R35.Setup.TotalFocusingMethod;

namespace BusinessSetupHistory.V1_0R35.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public double SoftGain;
        // A-Scan window.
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
        public RectificationType RectificationType;
        public FilterSetup Filter = new FilterSetup();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        /// <summary>
        /// Compared in order with SequenceEqual, so the same contexts in a different order make two
        /// groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        /// <summary>
        /// The four beam fields are treated as alternatives. Equals finds the first non-null one in
        /// the order conventional, sectorial, linear, compound, and requires the other three on
        /// this instance to be null.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable: equality uses the lifted ==, so two nulls match and null never matches a
        /// value.
        /// </summary>
        public uint? AScanSynchronization;
        /// <summary>
        /// Compared through static object.Equals, as ComplianceSetup is: both null counts as equal,
        /// one null does not, and otherwise the type's own Equals decides.
        /// </summary>
        public CalibrationStateSetup CalibrationState;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        public double SmoothingFilter;
        public SizingType SizingType;
        public ComplianceSetup ComplianceSetup;
#region equals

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

            // Contexts are checked first and return early, so a group whose contexts differ never
            // reaches the field comparison. Each pair is compared with ContextSetup.Equals.
            if (!this.ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }
            // A single && chain. PulseWidth counts only when the shared PulseWidthType is not
            // Auto, because the types were already required to be equal. ReferenceGain counts only
            // when both groups have a reference gain. For example, two groups with PulseWidthType
            // Auto and pulse widths 50 and 100 are still equal if the rest matches. Likewise, with
            // HasAReferenceGain false on both, different ReferenceGain values don't matter.
            var equal =
                (ID == other.ID
                    && Math.Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision)
                    && HasAReferenceGain == other.HasAReferenceGain
                    && AScanPointQuantity == other.AScanPointQuantity
                    && IsVideoFilterEnabled == other.IsVideoFilterEnabled
                    && AveragingFactor == other.AveragingFactor
                    && TransceiverMode == other.TransceiverMode
                    && InspectionTechnique == other.InspectionTechnique
                    && RectificationType == other.RectificationType
                    && Filter.Equals(other.Filter)
                    && WaveType == other.WaveType
                    && GroupTechnology == other.GroupTechnology
                    && ConnectorIdentifier == other.ConnectorIdentifier
                    && BeamFormationType == other.BeamFormationType
                    && AScanExtraRangeType == other.AScanExtraRangeType
                    && PulseWidthType == other.PulseWidthType
                    && (PulseWidthType == PulseWidthType.Auto || Math.Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision))
                    && AScanSynchronization == other.AScanSynchronization
                    && Equals(CalibrationState, other.CalibrationState)
                    && this.Alarms.SequenceEqual(other.Alarms)
                    && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints
                    && Math.Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision)
                    && Math.Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision)
                    && SizingType == other.SizingType)
                && Equals(this.ComplianceSetup, other.ComplianceSetup)
                && (!this.HasAReferenceGain || !other.HasAReferenceGain || Math.Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision));

            // The branch is picked from this instance only. With a ConventionalBeamSetup set,
            // equality needs it to equal the other's, and needs this group's other three beam
            // fields to be null.
            if (ConventionalBeamSetup != null)
            {
                equal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                equal &= (SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (SectorialBeamSetup != null)
            {
                equal &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                equal &= (ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (LinearBeamSetup != null)
            {
                equal &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                equal &= (ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (CompoundBeamSetup != null)
            {
                equal &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                equal &= (ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null);
            } 
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                equal &= other.ConventionalBeamSetup == null &&
                         other.SectorialBeamSetup == null &&
                         other.LinearBeamSetup == null &&
                         other.CompoundBeamSetup == null;
            }

            // equal gathers each result with &=, so every beam check runs even after an earlier
            // mismatch, and the method returns once at the end.
            return equal;
        }

        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
#endregion
    }
}
