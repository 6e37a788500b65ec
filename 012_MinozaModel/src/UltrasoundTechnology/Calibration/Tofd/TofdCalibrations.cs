/*
 * Runs TOFD wedge-delay calibrations and lateral-wave processing for one target group and relays
 * the results. Each calibration method creates a device-side calibration object, passing this
 * class as its reporter, and gives it cursor times in microseconds and target distances in meters.
 * The Report success callbacks convert the microsecond delay difference into the display time
 * unit, shift both ultrasound cursors by it, and forward the result to the outer reporter. The
 * lateral-wave methods send scan-axis positions in millimeters and replay data only when the
 * device returns true. The calibration methods then replay at the current data cursor.
 */
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Playback;
using Minoza.Model.Position;
using Minoza.Model.Tool;
using System;
using System.Linq;

namespace Minoza.Model.UltrasoundTechnology.Calibration.Tofd
{
    using IDevice = Minoza.BusinessCore.IDevice;

    /// <summary>
    /// The class implements the reporter interface itself so device results pass through here, for
    /// unit conversion and cursor offsetting, before reaching _reporter.
    /// </summary>
    internal class TofdCalibrations : ITofdCalibrations, ITofdCalibrationReporter
    {
        private readonly IInternalGroup _targetGroup;
        private readonly IInternalPositionCollection _positionCollection;
        private readonly IDevice _device;
        private readonly ICursorPositions _cursorPositions;
        /// <summary>
        /// This is the outer reporter, which receives only values already converted to the display
        /// units.
        /// </summary>
        private readonly ITofdCalibrationReporter _reporter;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IInternalInspection _inspection;

        public TofdCalibrations(IDevice device, IInternalGroup targetGroup, IInternalPositionCollection positionCollection, ICursorPositions cursorPositions, ITofdCalibrationReporter reporter, IPlaybackCommandManager playbackCommandManager, IInternalInspection inspection)
        {
            _device = device;
            _targetGroup = targetGroup;
            _positionCollection = positionCollection;
            _cursorPositions = cursorPositions;
            _reporter = reporter;
            _playbackCommandManager = playbackCommandManager;
            _inspection = inspection;
        }

        /// <summary>
        /// Only the reference cursor time, in microseconds, and the target entry-point distance, in
        /// meters, are sent.
        /// </summary>
        public void CalibrateWedgeDelay()
        {
            _device
                .CreateTofdCalibrations(_targetGroup.BusinessPhasedArrayConventionalGroup, this)
                .CalibrateWedgeDelay(GetReferencePosition(),
                                     GetTargetEntryPointPosition());
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// The earlier of the two ultrasound cursors is sent as the actual entry point and the
        /// later as the actual backwall, so it doesn't matter which cursor sits on which echo. For
        /// example, reference 8 µs and measure 20 µs give entry 8 and backwall 20, and the same
        /// result comes from swapped cursors.
        /// </summary>
        public void CalibrateWedgeDelayAndPcs()
        {
            _device
                .CreateTofdCalibrations(_targetGroup.BusinessPhasedArrayConventionalGroup, this)
                .CalibrateWedgeDelayAndPcs(GetActualEntryPointPosition(),
                                           GetActualBackwallPosition(),
                                           GetTargetEntryPointPosition(),
                                           GetTargetBackwallPosition());
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// This takes the same four inputs as CalibrateWedgeDelayAndPcs. The velocity the device
        /// reports back, in meters per second, is converted in
        /// ReportWedgeDelayAndVelocityCalibrationSuccess.
        /// </summary>
        public void CalibrateWedgeDelayAndCalculateVelocity()
        {
            _device
                .CreateTofdCalibrations(_targetGroup.BusinessPhasedArrayConventionalGroup, this)
                .CalibrateWedgeDelayAndCalculateVelocity(GetActualEntryPointPosition(),
                                                         GetActualBackwallPosition(),
                                                         GetTargetEntryPointPosition(),
                                                         GetTargetBackwallPosition());
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// Sends the group's identifier, the inspection scan position, and the current group's
        /// scan-axis reference and measure cursors, all converted to millimeters.
        /// </summary>
        public void SynchronizeLateralWave()
        {
            GroupIdentifier groupIdentifier = _targetGroup.BusinessGroup.GroupIdentifier;

            // The value and its own unit are read together, so a position of 1 in becomes 25.4 mm.
            double scanPositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.DistanceScanPosition.Value,
                                                                               _inspection.DistanceScanPosition.Unit,
                                                                               BaseUtil.Net.Unit.UnitType.Millimeter);

            // The scan-axis pair comes from the current group. The ultrasound-axis cursors in
            // OffsetUltrasoundCursors are instead addressed by _targetGroup.ID.
            IPositionPairWithDelta positionPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Scan);
            double referencePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Reference.Value,
                                                                                    positionPair.Reference.Unit,
                                                                                    BaseUtil.Net.Unit.UnitType.Millimeter);
            double measurePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Measure.Value,
                                                                                  positionPair.Measure.Unit,
                                                                                  BaseUtil.Net.Unit.UnitType.Millimeter);

            bool result = _device.LateralWave.SynchronizeLateralWave(groupIdentifier, 
                                                                     scanPositionInMillimeters, 
                                                                     referencePositionInMillimeters, 
                                                                     measurePositionInMillimeters,
                                                                     this);

            // When the device returns false, neither replay call runs.
            if (!result) return;

            _playbackCommandManager.PlayCurrentGroupBetweenCursors();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// Unlike SynchronizeLateralWave, this reset needs no scan position, only the scan-axis
        /// cursor pair.
        /// </summary>
        public void ResetSynchronizeLateralWave()
        {
            GroupIdentifier groupIdentifier = _targetGroup.BusinessGroup.GroupIdentifier;

            IPositionPairWithDelta positionPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Scan);
            double referencePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Reference.Value,
                                                                                    positionPair.Reference.Unit,
                                                                                    BaseUtil.Net.Unit.UnitType.Millimeter);
            double measurePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Measure.Value,
                                                                                  positionPair.Measure.Unit,
                                                                                  BaseUtil.Net.Unit.UnitType.Millimeter);

            bool result = _device.LateralWave.ResetToOriginalData(groupIdentifier, referencePositionInMillimeters, measurePositionInMillimeters, this);

            if (!result) return;

            _playbackCommandManager.PlayCurrentGroupBetweenCursors();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// This takes the same inputs as SynchronizeLateralWave: the scan position plus the
        /// scan-axis cursor pair in millimeters.
        /// </summary>
        public void RemoveLateralWave()
        {
            GroupIdentifier groupIdentifier = _targetGroup.BusinessGroup.GroupIdentifier;

            double scanPositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(_inspection.DistanceScanPosition.Value,
                                                                               _inspection.DistanceScanPosition.Unit,
                                                                               BaseUtil.Net.Unit.UnitType.Millimeter);

            IPositionPairWithDelta positionPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Scan);
            double referencePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Reference.Value,
                                                                                    positionPair.Reference.Unit,
                                                                                    BaseUtil.Net.Unit.UnitType.Millimeter);
            double measurePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Measure.Value,
                                                                                  positionPair.Measure.Unit,
                                                                                  BaseUtil.Net.Unit.UnitType.Millimeter);


            bool result = _device.LateralWave.RemoveLateralWave(groupIdentifier,
                                                                scanPositionInMillimeters, 
                                                                referencePositionInMillimeters, 
                                                                measurePositionInMillimeters, 
                                                                this);

            if (!result) return;

            _playbackCommandManager.PlayCurrentGroupBetweenCursors();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// Like ResetSynchronizeLateralWave, this reset takes only the cursor pair and no scan
        /// position.
        /// </summary>
        public void ResetRemoveLateralWave()
        {
            GroupIdentifier groupIdentifier = _targetGroup.BusinessGroup.GroupIdentifier;

            IPositionPairWithDelta positionPair = _cursorPositions.GetAccessorPairForCurrentGroup(AxisType.Scan);
            double referencePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Reference.Value,
                                                                                    positionPair.Reference.Unit,
                                                                                    BaseUtil.Net.Unit.UnitType.Millimeter);
            double measurePositionInMillimeters = BaseUtil.Net.Unit.UnitUtils.Convert(positionPair.Measure.Value,
                                                                                  positionPair.Measure.Unit,
                                                                                  BaseUtil.Net.Unit.UnitType.Millimeter);

            var result = _device.LateralWave.ResetToSynchronizedData(groupIdentifier, referencePositionInMillimeters, measurePositionInMillimeters, this);

            if (!result) return;

            _playbackCommandManager.PlayCurrentGroupBetweenCursors();
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// The device gives the difference in microseconds. It is converted once to the display
        /// time unit, and that one value both shifts the cursors and goes to the reporter. For
        /// example, 0.5 µs with a nanosecond display unit becomes 500.
        /// </summary>
        public void ReportWedgeDelayCalibrationSuccess(double delayDifference)
        {
            var convertedDelayDifference = ConvertDelayDifference(delayDifference);
            OffsetUltrasoundCursors(convertedDelayDifference);
            _reporter.ReportWedgeDelayCalibrationSuccess(convertedDelayDifference);
        }

        /// <summary>
        /// Failures are forwarded without moving any cursor.
        /// </summary>
        public void ReportWedgeDelayCalibrationFailure()
        {
            _reporter.ReportWedgeDelayCalibrationFailure();
        }

        public void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference)
        {
            var convertedDelayDifference = ConvertDelayDifference(delayDifference);
            OffsetUltrasoundCursors(convertedDelayDifference);
            _reporter.ReportWedgeDelayAndPcsCalibrationSuccess(convertedDelayDifference);
        }

        public void ReportWedgeDelayAndPcsCalibrationFailure()
        {
            _reporter.ReportWedgeDelayAndPcsCalibrationFailure();
        }

        /// <summary>
        /// The delay is handled as in the other success callbacks, and the velocity goes from m/s
        /// to the display velocity unit, for example 5900 m/s becomes 5.9 in mm/µs.
        /// </summary>
        public void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity)
        {
            var convertedDelayDifference = ConvertDelayDifference(delayDifference);
            OffsetUltrasoundCursors(convertedDelayDifference);
            _reporter.ReportWedgeDelayAndVelocityCalibrationSuccess(convertedDelayDifference,
                                                                    ConvertVelocity(calculatedVelocity));
        }

        public void ReportWedgeDelayAndVelocityCalibrationFailure()
        {
            _reporter.ReportWedgeDelayAndVelocityCalibrationFailure();
        }

        /// <summary>
        /// Lateral-wave outcomes are forwarded unchanged, with no conversion and no cursor change.
        /// </summary>
        public void ReportLateralWaveProcessingSuccess()
        {
            _reporter.ReportLateralWaveProcessingSuccess();
        }

        public void ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType failureType, Exception exception = null)
        {
            _reporter.ReportLateralWaveProcessingFailure(failureType, exception);
        }

        /// <summary>
        /// The target distance is read from the conventional settings and sent in meters, so 30 mm
        /// becomes 0.03.
        /// </summary>
        private double GetTargetBackwallPosition()
        {
            var distance = _targetGroup.FormationSettings.Conventional.Value.TofdTargetBackwallDistance;
            return BaseUtil.Net.Unit.UnitUtils.Convert(distance.Value, distance.Unit, BaseUtil.Net.Unit.UnitType.Meter);
        }

        /// <summary>
        /// Returns the later of the two ultrasound cursor times, whichever PositionType holds it.
        /// </summary>
        private double GetActualBackwallPosition()
        {
            var backwall = GetUltrasoundPositionInMicrosecond(PositionType.Measure);
            var lateralWave = GetUltrasoundPositionInMicrosecond(PositionType.Reference);
            return Math.Max(backwall, lateralWave);
        }

        private double GetTargetEntryPointPosition()
        {
            var distance = _targetGroup.FormationSettings.Conventional.Value.TofdTargetEntryPointDistance;
            return BaseUtil.Net.Unit.UnitUtils.Convert(distance.Value, distance.Unit, BaseUtil.Net.Unit.UnitType.Meter);
        }

        /// <summary>
        /// Returns the earlier of the two cursor times, mirroring GetActualBackwallPosition.
        /// </summary>
        private double GetActualEntryPointPosition()
        {
            var backwall = GetUltrasoundPositionInMicrosecond(PositionType.Measure);
            var lateralWave = GetUltrasoundPositionInMicrosecond(PositionType.Reference);
            return Math.Min(backwall, lateralWave);
        }

        /// <summary>
        /// Uses the reference cursor alone, with no ordering against the measure cursor.
        /// </summary>
        private double GetReferencePosition()
        {
            return GetUltrasoundPositionInMicrosecond(PositionType.Reference);
        }

        /// <summary>
        /// Both ultrasound cursors shift by the same amount, so their spacing is kept; disposing
        /// the pair commits the change. The difference comes in the current time unit and is
        /// converted to the cursors' unit.
        /// </summary>
        private void OffsetUltrasoundCursors(double delayDifference)
        {
            // Subtracting moves both cursors earlier for a positive difference and later for a
            // negative one.
            using (IPositionPairWithDelta pair = _cursorPositions.CreateAccessorPair(AxisType.Ultrasound, _targetGroup.ID))
            {
                // The display time unit and the cursor unit may differ, so 500 ns becomes 0.5 if
                // the cursor unit is microseconds.
                delayDifference = BaseUtil.Net.Unit.UnitUtils.Convert(delayDifference, Tool.Units.Instance.TimeUnitType.Value, pair.Reference.Unit);
                pair.Reference.Value -= delayDifference;
                pair.Measure.Value -= delayDifference;
            }
        }

        private Position.Position GetUltrasoundPosition(PositionType positionType)
        {
            var ultrasoundPositions = _positionCollection.GetPositions(AxisType.Ultrasound, positionType, (int)_targetGroup.ID);
            // Zero or duplicate cursors of this type throw here. Positions are read while the
            // calibrate call's arguments are evaluated, so this happens after
            // CreateTofdCalibrations runs but before the calibrate method itself.
            if (ultrasoundPositions.Count != 1)
            {
                throw new InvalidOperationException(string.Format("IInternalPositionCollection.GetPositions({0}, {1}, {2}) should return exactly one position.", AxisType.Ultrasound, positionType, _targetGroup.ID));
            }

            return ultrasoundPositions.Single();
        }

        private double GetUltrasoundPositionInMicrosecond(PositionType positionType)
        {
            var position = GetUltrasoundPosition(positionType);
            return BaseUtil.Net.Unit.UnitUtils.Convert(position.Value, position.Unit, BaseUtil.Net.Unit.UnitType.Microsecond);
        }

        /// <summary>
        /// The display time unit is read from Units on each call, so a change of unit applies to
        /// the next result.
        /// </summary>
        private static double ConvertDelayDifference(double delayDifference)
        {
            return BaseUtil.Net.Unit.UnitUtils.Convert(delayDifference,
                                                   BaseUtil.Net.Unit.UnitType.Microsecond,
                                                   Tool.Units.Instance.TimeUnitType.Value);
        }

        /// <summary>
        /// The display velocity unit is likewise read at call time.
        /// </summary>
        private static double ConvertVelocity(double velocityInMeterPerSeconds)
        {
            return BaseUtil.Net.Unit.UnitUtils.Convert(velocityInMeterPerSeconds,
                                                   BaseUtil.Net.Unit.UnitType.MeterPerSecond,
                                                   Tool.Units.Instance.VelocityUnitType.Value);
        }
    }
}
