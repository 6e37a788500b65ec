/*
 * Turns a DGS calculation result into a sizing calibration for one context of a phased-array
 * context group. The constructor derives the new gain from the result and the context's stored DGS
 * values, flags out-of-range gain on the result, and copies the curve points into Curve and
 * YCorrection. Status is re-derived from the result on every read, so HasError, IsValid and Accept
 * all follow it. Accept, or Apply through the calibration interface, hands the output back to the
 * group only when the status is Succeeded. FullPathTimeCurve re-expresses the curve's positions as
 * full-path time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using DGSCLI;
using Minoza.Model.UltrasoundTechnology.Sizing;
using UltrasoundFoundation.Unit;

namespace Minoza.BusinessCore.Calibration.Dgs
{
    public class ModifiedDistanceGainSizingOutput : IDistanceGainSizingOutput, ICalibrationResult
    {
        #region Private Fiedls

        private readonly DistanceGainSizingInput _input;
        private readonly DGSResult _result;
        private readonly bool _gainUpdate;
        /// <summary>
        /// Context selected by ContextIndex; its DgsInfo and refracted angle are used for the gain
        /// offset and the time conversion.
        /// </summary>
        private readonly IContext _context;

        #endregion

        #region Properties

        public IReadOnlyList<IReadOnlySizingPoint> Curve { get; }
        public IReadOnlyList<float> YCorrection { get; }
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public double NewGain { get; protected set; }
        public double CalibrationBlockSensitivityAtNearFieldIndB { get { return _result.CalibrationBlockSensitivityAtNearFieldIndB; } }
        public double EffectiveRegistrationLevelRatio { get { return _result.EffectiveRegistrationLevelRatio; } }
        public double DeltaVIndB { get { return _result.DeltaVIndB; } }
        public double SensitivityAtActualDepthOnSpecimenIndB { get { return _result.SensitivityAtActualDepthOnSpecimenIndB; } }
        public double SensitivityIndB { get { return _result.SensitivityIndB; } }
        public double SpecimenEffectiveAttenuationIndBPerMeter { get { return _result.SpecimenEffectiveAttenuationIndBPerMeter; } }
        public double SpecimenNearFieldInMeter { get { return _result.SpecimenNearFieldInMeter; } }
        public double SpecimenWedgeEquivalentHalfPathInMeter { get { return _result.SpecimenWedgeEquivalentHalfPathInMeter; } }
        /// <summary>
        /// Mapped from the result's status on every read rather than stored.
        /// </summary>
        public DistanceGainSizingStatus Status => ConvertResultStatus();
        public uint ContextIndex { get; }

        #endregion

        #region Constructors

        public ModifiedDistanceGainSizingOutput(uint contextIndex, DistanceGainSizingInput input, DGSResult result, bool gainUpdate = false)
        {
            _input = input;
            _result = result;
            _gainUpdate = gainUpdate;
            ContextIndex = contextIndex;
            _context = input.TargetGroup.Contexts[(int)contextIndex];

            // Difference between the new and the stored calibration-block sensitivity at the near
            // field, added to the context's stored DeltaV. For example, stored DeltaV 2 dB, new
            // block sensitivity 10 dB and stored 8 dB give 2 + 10 - 8 = 4 dB.
            var compensationToCalibrationDeltaIndB = _context.DgsInfo.DeltaVIndB + result.CalibrationBlockSensitivityAtNearFieldIndB - _context.DgsInfo.CalibrationBlockSensitivityAtNearFieldIndB;

            // Continuing the example, a result sensitivity of 40 dB and DeltaVk of 1 dB give a new
            // gain of 40 + 4 + 1 = 45 dB.
            NewGain = result.SensitivityIndB + compensationToCalibrationDeltaIndB + input.DeltaVkIndB;
            // The check adds the input's DeltaV on top of the new gain. With DeltaV 3 dB the total
            // is 48 dB, so a group maximum below 48 or a total under 0 marks the result as
            // GainMaximumExceeded.
            if ((NewGain + input.DeltaVIndB > input.TargetGroup.GroupGain.TotalGain.Maximum) || (NewGain + input.DeltaVIndB < 0))
            {
                result.Status = DGSResultStatus.GainMaximumExceeded;
            }
            // Curve and YCorrection are built from the same point sequence, so an index in one
            // matches the same point in the other.
            Curve = result.Curve.Points.Select(p => new SizingPoint(p.PositionInMeter, p.AmplitudeInPercent)).ToList();
            YCorrection = result.Curve.Points.Select(p => (float)p.YCorrection).ToList();
        }

        #endregion

        #region Methods

        public bool HasError()
        {
            return (Status != DistanceGainSizingStatus.Succeeded);
        }

        public virtual void Accept()
        {
            if (HasError())
            {
                return;
            }
            // Passes this output itself, so the group reads NewGain, Curve and the other values
            // from it.
            _input.TargetGroup.ModifyDistanceGainSizingCalibration(_input, this, ContextIndex, _gainUpdate);
        }

        /// <summary>
        /// Intentionally empty: nothing is changed until Accept, so there is nothing to undo.
        /// </summary>
        public virtual void Reset()
        {
        }

        /// <summary>
        /// Positions are converted from meters to seconds of full path using the
        /// group's velocity and this context's refracted angle; amplitudes are kept as they are.
        /// </summary>
        public IEnumerable<IReadOnlySizingPoint> FullPathTimeCurve()
        {
            UltrasoundUnitConverter<double> meterToTimeConverter =
                new UltrasoundUnitConverter<double>(
                        BaseUtil.Net.Unit.UnitType.Meter,
                        UltrasoundFoundation.PathCorrectionType.Half,
                        UltrasoundFoundation.AngleCorrectionType.None,
                        BaseUtil.Net.Unit.UnitType.Second,
                        UltrasoundFoundation.PathCorrectionType.Full,
                        UltrasoundFoundation.AngleCorrectionType.None,
                        _input.TargetGroup.Velocity.TotalVelocity.Value,
                        _input.TargetGroup.Velocity.TotalVelocity.Unit,
                        _context.BeamPositioning.RefractedAngle,
                        BaseUtil.Net.Unit.UnitType.Degree);

            return Curve.Select(p => new SizingPoint(meterToTimeConverter.Convert(p.Position), p.Value));
        }

        #endregion

        #region ICalibrationResult

        public IPhasedArrayConventionalContextGroup TargetGroup
        {
            get { return _input.TargetGroup; }
        }

        public bool IsValid
        {
            get { return (HasError() == false); }
        }

        /// <summary>
        /// Both arguments are ignored; every call goes through Accept and its status check.
        /// </summary>
        public void Apply(IEnumerable<uint> contexts = null, bool setCalibrationState = false)
        {
            Accept();
        }

        public void Cancel()
        {
            Reset();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Any result status other than the two listed, including ones added later, maps to Failed.
        /// </summary>
        private DistanceGainSizingStatus ConvertResultStatus()
        {
            switch (_result.Status)
            {
                case DGSResultStatus.Succeeded:
                    return DistanceGainSizingStatus.Succeeded;
                case DGSResultStatus.GainMaximumExceeded:
                    return DistanceGainSizingStatus.GainMaximumExceeded;
                default:
                    return DistanceGainSizingStatus.Failed;
            }
        }
        #endregion
    }
}
