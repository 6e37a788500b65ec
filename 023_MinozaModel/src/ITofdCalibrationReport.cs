/*
 * Lists the ways lateral wave processing can fail, and declares a reporter with one success method
 * and one failure method for each TOFD calibration.
 */
using System;

namespace Minoza.Model
{
    public enum LateralWaveProcessingFailureType
    {
        Exception,
        ReferenceOutOfPatch,
        GateOutsideAscan,
        InvalidScanBoundaries,
        NotSynchronized,
        ReferenceOutsideOfSection,
        NoDataAtReference,
    }

    public interface ITofdCalibrationReporter
    {
        void ReportWedgeDelayCalibrationSuccess(double delayDifference);

        void ReportWedgeDelayCalibrationFailure();

        void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference);

        void ReportWedgeDelayAndPcsCalibrationFailure();

        /// <summary>
        /// On success this reports both the delay difference and the calculated velocity.
        /// </summary>
        void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity);

        void ReportWedgeDelayAndVelocityCalibrationFailure();

        void ReportLateralWaveProcessingSuccess();

        /// <summary>
        /// exception defaults to null, so failure types other than Exception can be reported
        /// without one.
        /// </summary>
        void ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType failureType, Exception exception = null);
    }
}
