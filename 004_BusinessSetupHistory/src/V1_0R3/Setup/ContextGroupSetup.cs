/*
 * Describes one acquisition group and decides when two groups match. A group holds gain, the
 * A-scan window, pulser and filter settings, its contexts, alarms, calibration state and four beam
 * formation setup slots. Equality runs in stages: first the context list, then the scalar, enum
 * and nested settings in one conjunction, and last the beam formation setups, returning false as
 * soon as a stage fails. Floating-point values match within BusinessSetup.DoublePrecision, while
 * identifiers, counts, flags and enums must match exactly.
 */
using BaseUtil.Net.Math;
using System;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R3.Setup.Calibration;
using BusinessSetupHistory.V1_0R3.Setup.Conventional;
using BusinessSetupHistory.V1_0R3.Setup.Enums;
using BusinessSetupHistory.V1_0R3.Setup.Alarm;
using BusinessSetupHistory.V1_0R3.Setup.FocalLaws;
using BusinessSetupHistory.V1_0R3.Setup.PhasedArray;

namespace BusinessSetupHistory.V1_0R3.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        public uint ID;
        public double Gain;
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
        /// <summary>
        /// Compared in order with SequenceEqual, so the same contexts listed in a different order
        /// make two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        /// <summary>
        /// Equals expects only one of these four beam setups to be set, and a group holding two of
        /// them is unequal to any other group.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public BeamFormationType BeamFormationType;
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Nullable, so in the comparison below null equals only null, and 3 and null are unequal.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        
        /// <summary>
        ///     Override Equals method.
        /// </summary>
        /// <param name="other"> ContextGroupSetup reference.</param>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            // Context lists are compared first, element by element through ContextSetup.Equals, so
            // a group whose contexts differ returns before any scalar field is examined.
            if (!ContextSetups.SequenceEqual(other.ContextSetups)) return false;

            // The && chain stops at the first mismatch, and AScanStart and AScanRange are longs
            // cast to float before the approximate comparison. PulseWidth is only compared when
            // the shared PulseWidthType is not Auto. Two Auto groups with pulse widths 50 and 100
            // still match, while two non-Auto groups with those widths do not.
            var equal = (ID == other.ID) &&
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
                        Equals(CalibrationState, other.CalibrationState) &&
                        Alarms.SequenceEqual(other.Alarms) &&
                        IsAutoNumberOfPoints == other.IsAutoNumberOfPoints;

            if (!equal)
                return false;

            // The first non-null beam setup of this group, checked in the order conventional,
            // sectorial, linear, compound, picks the branch. It is compared with the same kind of
            // setup on the other group, and the other three slots of this group must be null.
            if (ConventionalBeamSetup != null)
            {
                equal &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                // Equal is already true at this point, so the result is simply both of these
                // checks combined.
                equal &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                equal &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                equal &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                equal &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                equal &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                equal &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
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
            // The as cast yields null for any object that is not a ContextGroupSetup, and the
            // typed Equals turns that null into false.
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
