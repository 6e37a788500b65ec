namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Value.Presentation;
    using BaseUtil.Net.Collections;

    /// <summary>
    /// Interface for this calibration step.
    /// </summary>
    public interface ITfmTcgCalibration
    {
        /// <summary>
        /// Gets a value indicating whether the AddNewPoint method is allowed.
        /// </summary>
        IValueProperty<bool> CanAddPoint
        {
            // Check this before calling AddPoint.
            get;
        }

        /// <summary>
        /// Gets a boolean indicating whether the calibration can be saved.
        /// </summary>
        IValueProperty<bool> CanAcceptCalibration
        {
            // Check this before calling AcceptCalibration, which throws in the inspection state.
            get;
        }        

        /// <summary>
        /// Gets a boolean indicating whether the calibrate may remove last added point.
        /// </summary>
        IValueProperty<bool> CanRemoveLastAddedPoint
        {
            // Check this before calling RemoveLastAddedPoint.
            get;
        }

        /// <summary>
        /// Gets the amplitude tolerance used for TCG calibration.
        /// </summary>
        INumericProperty<double> AmplitudeTolerance
        {
            // This is the tolerance allowed on amplitudes while calibrating.
            get;
        }

        /// <summary>
        /// Gets the read only list of the added points.
        /// </summary>
        IObservableReadOnlyList<IAddedPoint> LastAddedPoints
        {
            // RemoveLastAddedPoint removes the newest entry in this list.
            get;
        }

        /// <summary>
        /// Add a new point to the actual context.
        /// </summary>
        /// <returns>The reason if the point was not added.</returns>
        SignalCorrectionByPositionAddPointResult.ResultType AddPoint();

        /// <summary>
        /// Remove the last added point from the actual context.
        /// </summary>
        void RemoveLastAddedPoint();

        /// <summary>
        /// Remove all calibration during calibration process.
        /// </summary>
        void Reset();

        /// <summary>
        /// Accepts all calibration done for all context.
        /// Throws an exception if in inspection state.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Shall be called when user is leaving the TCG step in the TFM calibration workflow.
        /// </summary>
        void Leave();
    }
}
