/*
 * Describes one group of acquisition settings: signal and A-scan parameters, a filter, a list of
 * contexts, alarms, calibration state and one beam formation setup of four possible kinds. Equals
 * compares the contexts first, then the scalar and child settings, then the beam setup, and
 * returns false as soon as a stage fails. Nested objects are compared through their own Equals,
 * lists in order through SequenceEqual.
 */
using System;
using BaseUtil.Net.Math;
using System.Collections.Generic;
using System.Linq;
using BusinessSetupHistory.V1_0R2.Setup.Alarm;
using System.Xml.Serialization;
using BusinessSetupHistory.V1_0R2.Setup.Calibration;
using BusinessSetupHistory.V1_0R2.Setup.Conventional;
using BusinessSetupHistory.V1_0R2.Setup.Enums;
using BusinessSetupHistory.V1_0R2.Setup.FocalLaws;

namespace BusinessSetupHistory.V1_0R2.Setup
{
    /// <summary>
    /// Use to create the context group setup element
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        #region Fields (Serialized)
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
        /// <summary>
        /// Equals calls Filter.Equals, ContextSetups.SequenceEqual and Alarms.SequenceEqual
        /// directly on this instance, so these three must stay non-null.
        /// </summary>
        public FilterSetup Filter = new FilterSetup();
        public List<ContextSetup> ContextSetups = new List<ContextSetup>();
        public WaveType WaveType;
        public Technology GroupTechnology;
        public uint ConnectorIdentifier;
        public Technology ConnectorTechnology;
        /// <summary>
        /// Equals expects at most one of these four beam setups to be non-null on this instance and
        /// returns false when this instance holds more than one.
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;
        public SectorialBeamFormationSetup SectorialBeamSetup;
        public LinearBeamFormationSetup LinearBeamSetup;
        public CompoundBeamFormationSetup CompoundBeamSetup;
        public BeamFormationType BeamFormationType;
        public List<AlarmSetup> Alarms = new List<AlarmSetup>();
        public PulseWidthType PulseWidthType;
        /// <summary>
        /// Compared with the lifted == operator, so two nulls are equal and null never equals a
        /// value.
        /// </summary>
        public uint? AScanSynchronization;
        public CalibrationStateSetup CalibrationState;
        public bool IsAutoNumberOfPoints;
        public InspectionTechnique InspectionTechnique;
        #endregion

        #region IEquatable implementation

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

            // Contexts are compared first and in list order; swapping two otherwise equal contexts
            // makes the groups unequal.
            if (!ContextSetups.SequenceEqual(other.ContextSetups))
            {
                return false;
            }

            // When PulseWidthType is Auto, PulseWidth is skipped; the two types were already found
            // equal earlier in this expression, so both groups are Auto. CalibrationState goes
            // through object.Equals, which treats two nulls as equal, and Alarms must match
            // element by element in the same order.
            var result = ((ID == other.ID) &&
                Comparison.AreApproximatelyEqual(Gain, other.Gain, 1e-14) &&
                Comparison.AreApproximatelyEqual(AScanStart, other.AScanStart, 1e-14) &&
                Comparison.AreApproximatelyEqual(AScanRange, other.AScanRange, 1e-14) &&
                Comparison.AreApproximatelyEqual(WedgeDelay, other.WedgeDelay, 1e-14) &&
                Comparison.AreApproximatelyEqual(SoundVelocity, other.SoundVelocity, 1e-14) &&
                Comparison.AreApproximatelyEqual(RejectionLevel, other.RejectionLevel, 1e-14) &&
                Comparison.AreApproximatelyEqual(ReferenceAmplitude, other.ReferenceAmplitude, 1e-14) &&
                (AScanPointQuantity == other.AScanPointQuantity) &&
                (IsVideoFilterEnabled == other.IsVideoFilterEnabled) &&
                (AveragingFactor == other.AveragingFactor) &&
                (TransceiverMode == other.TransceiverMode) &&
                (InspectionTechnique == other.InspectionTechnique) &&
                (RectificationType == other.RectificationType) &&
                Filter.Equals(other.Filter) &&
                (WaveType == other.WaveType) &&
                (GroupTechnology == other.GroupTechnology) &&
                (ConnectorIdentifier == other.ConnectorIdentifier) &&
                (BeamFormationType == other.BeamFormationType) &&
                (AScanExtraRangeType == other.AScanExtraRangeType) &&
                (PulseWidthType == other.PulseWidthType) &&
                ((PulseWidthType == PulseWidthType.Auto) || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, 1e-14)) &&
                (AScanSynchronization == other.AScanSynchronization) &&
                object.Equals(CalibrationState, other.CalibrationState) &&
                Alarms.SequenceEqual(other.Alarms) &&
                (IsAutoNumberOfPoints == other.IsAutoNumberOfPoints));
            if (!result)
            {
                return false;
            }

            // The first non-null beam setup on this instance, checked in the order conventional,
            // sectorial, linear, compound, picks the branch. That branch compares it with the
            // other group's setup of the same kind and also requires the other three on this
            // instance to be null. For example, a group holding only a sectorial setup matches
            // another group whose sectorial setup is equal to it.
            if (ConventionalBeamSetup != null)
            {
                result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup) &&
                          SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (SectorialBeamSetup != null)
            {
                result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup) &&
                          ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (LinearBeamSetup != null)
            {
                result &= LinearBeamSetup.Equals(other.LinearBeamSetup) &&
                          ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
            }
            else if (CompoundBeamSetup != null)
            {
                result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup) &&
                          ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
            }
            else
            {
                // A group with no beam setup equals only a group that also has no beam setup.
                result &= other.ConventionalBeamSetup == null &&
                          other.SectorialBeamSetup == null &&
                          other.LinearBeamSetup == null &&
                          other.CompoundBeamSetup == null;
            }

            // result was true on reaching the branches, so the branch outcome alone decides the
            // answer.
            return result;
        }

        /// <summary>
        /// An argument of any other type becomes null through as and so compares unequal.
        /// </summary>
        public override bool Equals(object other)
        {
            return Equals(other as ContextGroupSetup);
        }

        public override int GetHashCode()
        {
            // ReSharper disable once BaseObjectGetHashCodeCallInGetHashCode
            return base.GetHashCode();
        }
        #endregion
    }
}
