#region

using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BusinessSetupHistory.V1_0R33.Setup.Alarm;
using BusinessSetupHistory.V1_0R33.Setup.Calibration;
using BusinessSetupHistory.V1_0R33.Setup.Conventional;
using BusinessSetupHistory.V1_0R33.Setup.Enums;
using BusinessSetupHistory.V1_0R33.Setup.FocalLaws;

#endregion

namespace BusinessSetupHistory.V1_0R33.Setup
{
    /// <summary>
    ///     This class defines a group of context
    /// </summary>
    public class ContextGroupSetup : IEquatable<ContextGroupSetup>
    {
        #region Public Fields

        public uint ID;

        public double Gain;

        public bool HasAReferenceGain;

        public double ReferenceGain;

        public double SoftGain;

        /// <summary>
        ///     AScan left border, distance in nanoseconds.
        /// </summary>
        public long AScanStart;

        /// <summary>
        ///     AScan range, distance in nanoseconds.
        /// </summary>
        public long AScanRange;

        public AscanExtraRangeType AScanExtraRangeType;

        public FilterSetup Filter = new FilterSetup();

        /// <summary>
        ///     Wedge Delay, time in ns
        /// </summary>
        public double WedgeDelay;

        /// <summary>
        ///     Sound Velocity, in m/s
        /// </summary>
        public double SoundVelocity;

        /// <summary>
        /// PulseWidth, in ns
        /// </summary>
        public double PulseWidth;

        public double RejectionLevel;

        public double ReferenceAmplitude;

        /// <summary>
        ///     Ascan point number.
        /// </summary>
        public uint AScanPointQuantity;

        public bool IsVideoFilterEnabled;

        /// <summary>
        ///     Averaging factor
        /// </summary>
        public uint AveragingFactor;

        public TransceiverMode TransceiverMode;

        public RectificationType RectificationType;

        public WaveType WaveType;

        public Technology GroupTechnology;

        public uint ConnectorIdentifier;

        public System.Collections.Generic.List<ContextSetup> ContextSetups = new System.Collections.Generic.List<ContextSetup>();

        /// <summary>
        ///     The technology that use this connector
        /// </summary>
        public Technology ConnectorTechnology;

        /// <summary>
        ///     Defined Focal law for the conventional technology (Conventional only)
        /// </summary>
        public ConventionalBeamSetup ConventionalBeamSetup;

        /// <summary>
        ///     Defined Focal law for the sectorial beam technology (Active Aperture)
        /// </summary>
        public SectorialBeamFormationSetup SectorialBeamSetup;

        /// <summary>
        ///     Defined Focal law for the linear beam technology (Active Aperture)
        /// </summary>
        public LinearBeamFormationSetup LinearBeamSetup;

        /// <summary>
        ///     Defined focal law for compound beam formation (Active Aperture)
        /// </summary>
        public CompoundBeamFormationSetup CompoundBeamSetup;

        public BeamFormationType BeamFormationType;

        public PulseWidthType PulseWidthType;

        /// <summary>
        /// A null AScanSynchronization equals only another null.
        /// </summary>
        public uint? AScanSynchronization;

        /// <summary>
        /// CalibrationState may be null. The static Equals below handles a null on either side.
        /// </summary>
        public CalibrationStateSetup CalibrationState;

        public bool IsAutoNumberOfPoints;

        public InspectionTechnique InspectionTechnique;

        public double SmoothingFilter;

        public System.Collections.Generic.List<AlarmSetup> Alarms = new System.Collections.Generic.List<AlarmSetup>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        ///     Check all parameters and return true if Setup are equals;
        /// </summary>
        /// <param name="other">Setup to compare</param>
        public bool Equals(ContextGroupSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (!ReferenceEquals(this, other))
            {
                // Contexts are compared first and in list order, so a reordered context list makes
                // the groups unequal even when the contents match.
                if (!ContextSetups.SequenceEqual(other.ContextSetups)) return false;

                // AScanStart and AScanRange are longs but go through the same tolerance check as
                // the doubles. PulseWidth counts only when PulseWidthType is not Auto. Both types
                // were already required equal. Alarms are compared in full and in list order, so
                // differing alarm counts make the groups unequal. ReferenceGain is handled
                // separately below.
                var result = (ID == other.ID)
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
                    && (TransceiverMode == other.TransceiverMode)
                    && (InspectionTechnique == other.InspectionTechnique)
                    && (RectificationType == other.RectificationType)
                    && Filter.Equals(other.Filter)
                    && (WaveType == other.WaveType)
                    && (GroupTechnology == other.GroupTechnology)
                    && (ConnectorIdentifier == other.ConnectorIdentifier)
                    && (BeamFormationType == other.BeamFormationType)
                    && AScanExtraRangeType == other.AScanExtraRangeType
                    && (PulseWidthType == other.PulseWidthType)
                    && (PulseWidthType == PulseWidthType.Auto || Comparison.AreApproximatelyEqual(PulseWidth, other.PulseWidth, BusinessSetup.DoublePrecision))
                    && (AScanSynchronization == other.AScanSynchronization)
                    && Equals(CalibrationState, other.CalibrationState)
                    && Alarms.SequenceEqual(other.Alarms)
                    && (IsAutoNumberOfPoints == other.IsAutoNumberOfPoints)
                    && Comparison.AreApproximatelyEqual(SmoothingFilter, other.SmoothingFilter, BusinessSetup.DoublePrecision)
                    && Comparison.AreApproximatelyEqual(SoftGain, other.SoftGain, BusinessSetup.DoublePrecision);

                // HasAReferenceGain must already match, so ReferenceGain is compared only when
                // both groups have one. When neither has one, their ReferenceGain values are
                // ignored.
                if (HasAReferenceGain && other.HasAReferenceGain)
                    result &= Comparison.AreApproximatelyEqual(ReferenceGain, other.ReferenceGain, BusinessSetup.DoublePrecision);

                // Exactly one beam formation may be set on this instance. The first non-null, in
                // the order conventional, sectorial, linear, compound, is compared with the same
                // kind on the other group. Any further non-null beam here makes the result false.
                if (ConventionalBeamSetup != null)
                {
                    result &= ConventionalBeamSetup.Equals(other.ConventionalBeamSetup);
                    result &= SectorialBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
                }
                else if (SectorialBeamSetup != null)
                {
                    result &= SectorialBeamSetup.Equals(other.SectorialBeamSetup);
                    result &= ConventionalBeamSetup == null && LinearBeamSetup == null && CompoundBeamSetup == null;
                }
                else if (LinearBeamSetup != null)
                {
                    result &= LinearBeamSetup.Equals(other.LinearBeamSetup);
                    result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && CompoundBeamSetup == null;
                }
                else if (CompoundBeamSetup != null)
                {
                    result &= CompoundBeamSetup.Equals(other.CompoundBeamSetup);
                    result &= ConventionalBeamSetup == null && SectorialBeamSetup == null && LinearBeamSetup == null;
                }
                else
                {
                    // A group with no beam setup equals only a group that also has no beam setup.
                    result &= other.ConventionalBeamSetup == null &&
                              other.SectorialBeamSetup == null &&
                              other.LinearBeamSetup == null &&
                              other.CompoundBeamSetup == null;
                }

                return result;
            }

            // Same reference, so all fields trivially match.
            return true;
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
