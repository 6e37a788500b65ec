/*
 * Computes TOFD calibrations on a flat plate. It takes the measured times, in microseconds, of the
 * lateral wave (entry point) and of the backwall, along with their target depths. Each public
 * method first computes candidate values from the initial wedge delay, probe center separation and
 * material velocity. It then checks them with the validator. On failure it reports the failure and
 * changes nothing. On success it applies the values through the calibrable and reports the delay
 * difference from the initial wedge delay. The velocity variant only reports the measured velocity
 * and applies nothing but the wedge delay.
 */
using System;
using BaseUtil.Net.Unit;
using Minoza.Model;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    public class PlateTofdCalibrations : ITofdCalibrations
    {
        private readonly ITofdCalibrable _calibrable;
        private readonly ITofdCalibrationReporter _reporter;
        private readonly double _materialVelocity;
        private readonly double _initialWedgeDelay;
        private readonly double _initialProbeCenterSeparation;
        private readonly ITofdCalibrationValidator _validator;
        /// <summary>
        /// Recomputed on each access; the factor converts seconds into microseconds.
        /// </summary>
        private static double SecondToMicrosecondFactor => UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Microsecond);
        private static double MicrosecondToSecondFactor => UnitUtils.GetConversionFactor(UnitType.Microsecond, UnitType.Second);

        public PlateTofdCalibrations(ITofdCalibrable calibrable, double materialVelocity,
            double initialWedgeDelay, double initialProbeCenterSeparation, ITofdCalibrationValidator validator, ITofdCalibrationReporter reporter)
        {
            _calibrable = calibrable;
            _materialVelocity = materialVelocity;
            _initialWedgeDelay = initialWedgeDelay;
            _initialProbeCenterSeparation = initialProbeCenterSeparation;
            _validator = validator;
            _reporter = reporter;
        }

        public void CalibrateWedgeDelay(double actualPositionOfEntryPoint, double targetPositionOfEntryPoint)
        {
            double wedgeDelay = CalculateWedgeDelay(actualPositionOfEntryPoint, _initialProbeCenterSeparation, targetPositionOfEntryPoint);
            if (!_validator.IsWedgeDelayValid(wedgeDelay))
            {
                _reporter.ReportWedgeDelayCalibrationFailure();
                return;
            }

            _calibrable.ApplyWedgeDelayCalibration(wedgeDelay, DelayDifference(wedgeDelay));
            _reporter.ReportWedgeDelayCalibrationSuccess(DelayDifference(wedgeDelay));
        }

        public void CalibrateWedgeDelayAndPcs(double actualPositionOfEntryPoint,
            double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall)
        {
            // The new separation is computed first because the wedge delay below depends on it.
            double imageOfProbeCenterSeparation = CalculateProbeCenterSeparation(actualPositionOfEntryPoint, actualPositionOfBackwall,
                targetPositionOfEntryPoint, targetPositionOfBackwall);
            double wedgeDelay = CalculateWedgeDelay(actualPositionOfEntryPoint, imageOfProbeCenterSeparation, targetPositionOfEntryPoint);

            // Both values must pass before either is applied, so the group never gets half a
            // calibration.
            if (!_validator.IsProbeCenterSeparationValid(imageOfProbeCenterSeparation) || !_validator.IsWedgeDelayValid(wedgeDelay))
            {
                _reporter.ReportWedgeDelayAndPcsCalibrationFailure();
                return;
            }

            _calibrable.ApplyWedgeDelayCalibration(wedgeDelay, DelayDifference(wedgeDelay));
            // The wedge delay is applied before the separation.
            _calibrable.ApplyProbeCenterSeparationCalibration(imageOfProbeCenterSeparation);
            _reporter.ReportWedgeDelayAndPcsCalibrationSuccess(DelayDifference(wedgeDelay));
        }

        public void CalibrateWedgeDelayAndCalculateVelocity(double actualPositionOfEntryPoint,
            double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall)
        {
            // Measured from the time gap between the two echoes, using the initial separation.
            double measuredMaterialVelocitry = CalculateVelocity(actualPositionOfEntryPoint, actualPositionOfBackwall, targetPositionOfEntryPoint, targetPositionOfBackwall);
            double wedgeDelay = CalculateWedgeDelay(actualPositionOfEntryPoint, _initialProbeCenterSeparation, targetPositionOfEntryPoint);

            if (!_validator.IsWedgeDelayValid(wedgeDelay) || !_validator.IsVelocityValid(measuredMaterialVelocitry))
            {
                _reporter.ReportWedgeDelayAndVelocityCalibrationFailure();
                return;
            }
            _calibrable.ApplyWedgeDelayCalibration(wedgeDelay, DelayDifference(wedgeDelay));
            _reporter.ReportWedgeDelayAndVelocityCalibrationSuccess(DelayDifference(wedgeDelay), measuredMaterialVelocitry);
        }

        private double CalculateVelocity(double actualPositionOfEntryPoint,
            double actualPositionOfBackwall, double targetPositionOfEntryPoint, double targetPositionOfBackwall)
        {
            double totalDistanceOfBackwall = CalculateTotalDistance(targetPositionOfBackwall);
            double totalDistanceOfEntryPoint = CalculateTotalDistance(targetPositionOfEntryPoint);

            // Difference of the two round-trip path lengths divided by the time gap in seconds.
            // Example: separation 0.06 m, entry depth 0, backwall 0.02 m gives paths 0.06 m and
            // 0.07211 m. A 2.05 µs gap then gives about 5908 m/s.
            return (totalDistanceOfBackwall - totalDistanceOfEntryPoint) / (actualPositionOfBackwall * MicrosecondToSecondFactor - actualPositionOfEntryPoint * MicrosecondToSecondFactor);
        }

        private double CalculateWedgeDelay(double actualPositionOfEntryPoint, double probeCenterSeparation, double targetPositionOfEntryPoint)
        {
            // Measured time plus the initial delay, minus the time the sound needs along both legs
            // of depth d at half the separation. Example: separation 0.06 m, d 0, 5900 m/s gives
            // 10.17 µs; measured 12 µs with initial 2 µs gives 3.83 µs.
            return actualPositionOfEntryPoint + _initialWedgeDelay - 2 * SecondToMicrosecondFactor *
                   Math.Sqrt(Math.Pow(probeCenterSeparation / 2, 2) + Math.Pow(targetPositionOfEntryPoint, 2)) / _materialVelocity;
        }

        private double CalculateProbeCenterSeparation(double actualPositionOfEntryPoint, double actualPositionOfBackwall,
            double targetPositionOfEntryPoint, double targetPositionOfBackwall)
        {
            double result = 0;
            // Half the sound path added between the entry and backwall echoes. The name does not
            // match what it holds, but this is that half-path value.
            double reversesOfTwoWaySound = _materialVelocity * (actualPositionOfBackwall * MicrosecondToSecondFactor - actualPositionOfEntryPoint * MicrosecondToSecondFactor) / 2;
            double squareOfBackwall = targetPositionOfEntryPoint * targetPositionOfEntryPoint;
            double squareOfImageOfBackwall = targetPositionOfBackwall * targetPositionOfBackwall;

            // With a as this half-path, k = (bw² − ep² − a²)/(2a) is the one-way leg to the entry
            // depth. It follows from leg_bw = leg_ep + a. The half-separation is sqrt(k² − ep²),
            // and the method returns 0 when k is not positive. Example: ep 0, bw 0.02 m, a
            // 0.0060475 m gives k 0.03005 m and a separation of 0.0601 m.
            if ((squareOfImageOfBackwall - squareOfBackwall - reversesOfTwoWaySound * reversesOfTwoWaySound) / (2 * reversesOfTwoWaySound) > 0)
            {
                result = 2 * Math.Sqrt(((squareOfImageOfBackwall - squareOfBackwall - reversesOfTwoWaySound * reversesOfTwoWaySound) / (2 * reversesOfTwoWaySound)) *
                                       ((squareOfImageOfBackwall - squareOfBackwall - reversesOfTwoWaySound * reversesOfTwoWaySound) / (2 * reversesOfTwoWaySound)) - squareOfBackwall);
            }

            return result;
        }

        private double CalculateTotalDistance(double distance)
        {
            // Both legs of the V path from probe to depth and back, using the initial separation.
            return 2 * Math.Sqrt(Math.Pow(_initialProbeCenterSeparation / 2, 2) + Math.Pow(distance, 2));
        }

        private double DelayDifference(double delay)
        {
            // Example: a new delay of 3.83 µs against an initial 2 µs gives 1.83 µs.
            return delay - _initialWedgeDelay;
        }
    }
}
