/*
 * Describes one acquisition group: its gain, A-scan window, filter, pulse, rectification, beam
 * formation, alarms, calibration state and per-beam contexts. Equals first compares the
 * ContextSetups list in order, then a long chain of scalar and child comparisons, then the
 * optional reference gain. After that it compares the one beam-formation object the group carries.
 * Doubles are compared within BusinessSetup.DoublePrecision, and child objects are compared
 * through their own Equals methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R10.Setup.Alarm;
using BusinessSetupHistory.V1_0R10.Setup.Calibration;
using BusinessSetupHistory.V1_0R10.Setup.Conventional;
using BusinessSetupHistory.V1_0R10.Setup.Enums;
using BusinessSetupHistory.V1_0R10.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R10.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
        public bool HasAReferenceGain;
        public double ReferenceGain;
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public FilterSetup Filter = new FilterSetup();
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
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public PulseWidthType PulseWidthType;

        /// <summary>
        /// This field is nullable, and equality compares it with lifted ==. Two nulls therefore
        /// match, while null against any value does not.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;

        public bool Equals(ContextGroupSetup other)
        {
            if (other is null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Compares the per-beam contexts in list order before the long chain. A difference in
            // any context, or in the number of contexts, returns false at once.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // PulseWidth is compared only when PulseWidthType is not Auto. Because the types must
            // already be equal, two Auto groups match whatever their widths are. CalibrationState
            // goes through static object.Equals, so two nulls match. ConnectorTechnology is not
            // part of this comparison.
            var equal = ID == other.ID
                        && Comparison.AreApproximatelyEqual(Gain, other.Gain, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, BusinessSetup.DoublePrecision)
                        && Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, BusinessSetup.DoublePrecision)
                        && (HasAReferenceGain == other.HasAReferenceGain)
                        && (AScanPointQuantity == other.AScanPointQuantity)
                        && (IsVideoFilterEnabled == other.IsVideoFilterEnabled)
                        && (AveragingFactor == other.AveragingFactor)
                        && TransceiverMode == other.TransceiverMode
                        && InspectionTechnique == other.InspectionTechnique
                        && RectificationType == other.RectificationType
                        && (Filter.Equals(other.Filter))
                        && WaveType == other.WaveType
                        && GroupTechnology == other.GroupTechnology
                        && ConnectorIdentifier == other.ConnectorIdentifier
                        && (BeamFormationType == other.BeamFormationType)
                        && (AScanExtraRangeType == other.AScanExtraRangeType)
                        && PulseWidthType == other.PulseWidthType
                        && ((PulseWidthType == PulseWidthType.Auto)
                            || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision))
                        && (AScanSynchronization == other.AScanSynchronization)
                        && Equals(CalibrationState, other.CalibrationState)
                        && Alarms.SequenceEqual(other.Alarms)
                        && IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            // HasAReferenceGain has already been checked for equality, so this runs only when both
            // groups have a reference gain. For example, with both flags false, ReferenceGain
            // values of 3 and 7 still compare equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
            {
                equal = equal && Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);
            }

            // Returns early so that the beam-setup comparison below runs only for groups that
            // already match.
            if (!equal)
            {
                return false;
            }

            // Compares only the first non-null beam setup on this group, checked in the order
            // conventional, sectorial, linear, compound. The matching field of the other group is
            // passed to that setup's Equals. This group must also have every other beam setup
            // null. For example, a group with both ConventionalBeamSetup and LinearBeamSetup set
            // compares unequal to every other group.
            if (ConventionalBeamSetup != null)
            {
                equal = equal && ConventionalBeamSetup.Equals(other.ConventionalBeamSetup)
                        && (SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (SectorialBeamSetup != null)
            {
                equal = equal && SectorialBeamSetup.Equals(other.SectorialBeamSetup)
                        && (ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null);
            }
            else if (LinearBeamSetup != null)
            {
                equal = equal && LinearBeamSetup.Equals(other.LinearBeamSetup)
                        && (ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null);
            }

            else if (CompoundBeamSetup != null)
            {
                equal = equal && CompoundBeamSetup.Equals(other.CompoundBeamSetup)
                        && (ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null);
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                equal &= other.ConventionalBeamSetup == null &&
                         other.SectorialBeamSetup == null &&
                         other.LinearBeamSetup == null &&
                         other.CompoundBeamSetup == null;
            }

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
    }
}
