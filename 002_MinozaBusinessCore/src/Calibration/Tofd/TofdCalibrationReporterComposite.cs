/*
 * Fans each TOFD calibration report out to every child reporter, in list order. It derives from
 * List, so reporters can be added or removed after construction. List.ForEach stops at the first
 * child that throws, and the remaining children are then skipped.
 */
using System;
using System.Collections.Generic;
using Minoza.Model;

namespace Minoza.BusinessCore.Calibration.Tofd
{
    internal sealed class TofdCalibrationReporterComposite : List<ITofdCalibrationReporter>, ITofdCalibrationReporter
    {
        /// <summary>
        /// The params array fills the list; calling with no arguments gives a composite whose
        /// reports do nothing.
        /// </summary>
        public TofdCalibrationReporterComposite(params ITofdCalibrationReporter[] childReporters)
            : base(childReporters)
        {
        }

        public void ReportWedgeDelayAndPcsCalibrationFailure()
        {
            ForEach(reporter => reporter.ReportWedgeDelayAndPcsCalibrationFailure());
        }

        public void ReportWedgeDelayAndPcsCalibrationSuccess(double delayDifference)
        {
            ForEach(reporter => reporter.ReportWedgeDelayAndPcsCalibrationSuccess(delayDifference));
        }

        public void ReportWedgeDelayAndVelocityCalibrationFailure()
        {
            ForEach(reporter => reporter.ReportWedgeDelayAndVelocityCalibrationFailure());
        }

        public void ReportWedgeDelayAndVelocityCalibrationSuccess(double delayDifference, double calculatedVelocity)
        {
            ForEach(reporter => reporter.ReportWedgeDelayAndVelocityCalibrationSuccess(delayDifference, calculatedVelocity));
        }

        public void ReportWedgeDelayCalibrationFailure()
        {
            ForEach(reporter => reporter.ReportWedgeDelayCalibrationFailure());
        }

        public void ReportWedgeDelayCalibrationSuccess(double delayDifference)
        {
            ForEach(reporter => reporter.ReportWedgeDelayCalibrationSuccess(delayDifference));
        }

        public void ReportLateralWaveProcessingSuccess()
        {
            ForEach(reporter => reporter.ReportLateralWaveProcessingSuccess());
        }

        public void ReportLateralWaveProcessingFailure(LateralWaveProcessingFailureType failureType, Exception exception = null)
        {
            // The exception, null by default, is forwarded to each child unchanged.
            ForEach(reporter => reporter.ReportLateralWaveProcessingFailure(failureType, exception));
        }
    }
}
