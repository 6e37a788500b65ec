/*
 * Holds the settings of one context group and decides whether two groups match. These settings
 * include its contexts, gain, A-scan window, velocity, pulse, filter, calibration and alarms, plus
 * at most one kind of beam formation. Equals works in three stages. First it compares the contexts
 * list in order, then a long chain of scalar and nested comparisons, then it checks which beam
 * setup is present. Doubles are compared within BusinessSetup.DoublePrecision, while identifiers,
 * counts, flags and enums must match exactly; nested setups use their own Equals.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R9.Setup.Alarm;
using BusinessSetupHistory.V1_0R9.Setup.Calibration;
using BusinessSetupHistory.V1_0R9.Setup.Conventional;
using BusinessSetupHistory.V1_0R9.Setup.Enums;
using BusinessSetupHistory.V1_0R9.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R9.Setup
{
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        /// <summary>
        /// Compared element by element in order, so the same contexts listed in another order make
        /// two groups unequal.
        /// </summary>
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();

        public uint ID;

        public double Gain;

        public bool HasAReferenceGain;

        public double ReferenceGain;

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
        /// When this group has more than one of the four beam setup fields set, its Equals returns
        /// false for any other instance.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        public SectorialBeamFormationSetup SectorialBeamSetup;

        public LinearBeamFormationSetup LinearBeamSetup;

        public CompoundBeamFormationSetup CompoundBeamSetup;

        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// Compared with the lifted == operator: two nulls match, and null never matches a value.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// May be null; object.Equals in Equals treats two null calibration states as equal.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        /// <summary>
        /// Compared in order with SequenceEqual.
        /// </summary>
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Checked first, so a mismatch in contexts returns before the long field chain runs.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
                return false;

            // AScanStart and AScanRange are whole numbers but still go through the approximate
            // comparison. PulseWidth is compared only when the pulse width type is not Auto, and
            // the types must already match. So two Auto groups with different widths are equal.
            // ReferenceGain is left out here and handled below.
            var isEqual = ID == other.ID &&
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

            // HasAReferenceGain must already be equal, so this runs only when both groups have a
            // reference gain. When neither has one, reference gains of 3 and 7 still leave the
            // groups equal.
            if (HasAReferenceGain && other.HasAReferenceGain)
                isEqual &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);

            // Returning here means the nested beam setup comparisons run only once everything else
            // matches.
            if (!isEqual)
                return false;

            // The first non-null beam setup, in the order conventional, sectorial, linear,
            // compound, is compared with the same kind on the other side. It must also be the only
            // one set here. With none set, the other side must have none either.
            if (ConventionalBeamSetup != null)
            {
                // Calls Equals on this group's beam setup, passing the other group's setup of the
                // same kind, which may be null.
                isEqual &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                // Requires this group to carry no other kind of beam setup. If a second kind is
                // also set, the groups are unequal even when the first kinds match.
                isEqual &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                isEqual &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                isEqual &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                isEqual &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                isEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                isEqual &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                isEqual &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                isEqual &= other.ConventionalBeamSetup == null &&
                           other.SectorialBeamSetup == null &&
                           other.LinearBeamSetup == null &&
                           other.CompoundBeamSetup == null;
            }

            return isEqual;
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
