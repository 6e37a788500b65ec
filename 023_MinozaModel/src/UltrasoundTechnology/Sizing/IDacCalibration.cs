namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Interface for DAC calibration management.
    /// </summary>
    public interface IDacCalibration
    {
        /// <summary>
        /// Gets a value indicating whether the AddNewPoint method is allowed.
        /// </summary>
        IObservableValue<bool> CanAddPoint
        {
            // Check this before calling AddPoint.
            get;
        }

        /// <summary>
        /// Gets a boolean indicating whether the calibration can be saved.
        /// </summary>
        IObservableValue<bool> CanAcceptCalibration
        {
            // Check this before calling AcceptCalibration, which throws in the inspection state.
            get;
        }

        /// <summary>
        /// Gets a boolean indicating whether the calibrate may remove last added point.
        /// </summary>
        IObservableValue<bool> CanRemoveLastAddedPoint
        {
            // Check this before calling RemoveLastAddedPoint.
            get;
        }

        /// <summary>
        /// Gets the read only list of last added points.
        /// </summary>
        IObservableReadOnlyList<IAddedPoint> LastAddedPoints
        {
            // Points are removed one at a time, newest first, through RemoveLastAddedPoint.
            get;
        }

        /// <summary>
        /// Gets the first point editor object.
        /// </summary>
        ISizingPointEditor FirstPointEditor
        {
            // The editor applies to the first point only.
            get;
        }

        /// <summary>
        /// Gets the object containing the first angle.
        /// </summary>
        INumericProperty<double> FirstAngle
        {
            // FirstAngle and LastAngle bound the angles the calibration covers.
            get;
        }

        /// <summary>
        /// Gets the object containing the last angle.
        /// </summary>
        INumericProperty<double> LastAngle
        {
            // LastAngle closes the angle range that starts at FirstAngle.
            get;
        }

        /// <summary>
        /// Gets the object containing the gain offset.
        /// </summary>
        INumericProperty<double> GainOffset
        {
            // Use this only when IsGainOffsetAvailable returns true.
            get;
        }

        /// <summary>
        /// Returns whether the gain offset is available.
        /// </summary>
        /// <returns>True if the gain offset is available, otherwise false.</returns>
        bool IsGainOffsetAvailable();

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
        /// Calibrate with the actual context affordance.
        /// Throws an exception if in inspection state.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Shall be called when user is leaving the ReferenceSignalCalibration step in the Sizing Calibration workflow.
        /// </summary>
        void Leave();
    }
}
