namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Reading;

    /// <summary>
    /// View of the Signal Amplitude Correction by Position curve editor.
    /// </summary>
    public interface ISignalCorrectionByPositionCurveEditor
    {
        /// <summary>
        /// Raised when the curve points change.
        /// </summary>
        event EventHandler CurveDataChanged;

        /// <summary>
        /// Gets a number that represents the source group Unique Id.
        /// </summary>
        uint SourceGroupId { get; }

        /// <summary>
        /// Gets a string that represents the source group UserName.
        /// </summary>
        string SourceGroupUserName { get; }

        /// <summary>
        /// Gets a value representing the displayed layout.
        /// </summary>
        Minoza.Model.Layout.ILayout LayoutDisplayed { get; }

        /// <summary>
        /// Gets a value representing the old currentReadingSelection.
        /// </summary>
        [Obsolete("Replaced by Readings.")]
        IReadingSelection OldReadings { get; }

        /// <summary>
        /// Gets a value representing the currentReadingSelection.
        /// </summary>
        IObservableReadOnlyList<IReading> Readings { get; }

        /// <summary>
        /// Gets a value representing the State Machine status.
        /// </summary>
        IValueProperty<bool> IsCalibrated { get; }

        /// <summary>
        /// Gets a value indicting if it is a per context curve.
        /// </summary>
        IValueProperty<bool> IsModificationByContext { get; }

        /// <summary>
        /// Gets a value representing the context that should be selected.
        /// </summary>
        IContextSelector ContextSelector { get; }

        /// <summary>
        /// Gets a value representing the first context in the current wedge.
        /// </summary>
        IContextSelector FirstContext { get; }

        /// <summary>
        /// Gets a value representing the last context in the current wedge.
        /// </summary>
        IContextSelector LastContext { get; }

        /// <summary>
        /// Gets a value representing the Ascan start.
        /// </summary>
        INumericProperty<double> AScanStart { get; }

        /// <summary>
        /// Gets a value representing the AScan range.
        /// </summary>
        INumericProperty<double> AScanRange { get; }

        /// <summary>
        /// Gets a value representing the GeneralGain.
        /// </summary>
        INumericProperty<double> GeneralGain { get; }

        /// <summary>
        /// Gets a value representing the Gain Offset.
        /// </summary>
        INumericProperty<double> GainOffset { get; }

        /// <summary>
        /// Gets a value representing the Gate A Start.
        /// </summary>
        INumericProperty<double> GateAStart { get; }

        /// <summary>
        /// Gets a value representing the Gate A Width.
        /// </summary>
        INumericProperty<double> GateAWidth { get; }

        /// <summary>
        /// Gets a value representing the Gate A Threshold.
        /// </summary>
        INumericProperty<double> GateAThreshold { get; }

        /// <summary>
        /// Gets a value representing the reference amplitude.
        /// </summary>
        INumericProperty<double> ReferenceAmplitude { get; }

        /// <summary>
        /// Gets a value representing the Amplitude Tolerance.
        /// </summary>
        INumericProperty<double> AmplitudeTolerance { get; }

        /// <summary>
        /// Gets a value representing the availability of the remove selected action.
        /// </summary>
        IValueProperty<bool> IsRemoveSelectedAvailable { get; }

        /// <summary>
        /// Gets a value representing the availability of the add point action.
        /// </summary>
        IValueProperty<bool> IsAddPointAvailable { get; }

        /// <summary>
        /// Gets a value representing the availability of the accept calibration action.
        /// </summary>
        IValueProperty<bool> IsAcceptCalibrationAvailable { get; }

        /// <summary>
        /// Gets a value representing the Correction Curve Data points.
        /// </summary>
        ISignalCorrectionByPositionCurve CurveData { get; }

        /// <summary>
        /// Gets a value representing the lastContext average count.
        /// </summary>
        ObservableList<Tuple<double, double, double>> LastContextAveragePoints { get; }

        /// <summary>
        /// Trying to add a point which corresponding to current context.
        /// </summary>
        /// <returns>Action status.</returns>
        SignalCorrectionByPositionAddPointResult TryAddPoint();

        /// <summary>
        /// Trying to add one or more points in current context corresponding to the envelope points.
        /// </summary>
        /// <returns>The result of the action.</returns>
        SignalCorrectionByPositionAddPointResult TryAddPointUsingEnvelope(out bool isPointsAdded);

        /// <summary>
        /// Removes all the points that are selected.
        /// </summary>
        void RemoveSelected();

        /// <summary>
        /// Resets the current state of the calibration.
        /// </summary>
        void Reset();

        /// <summary>
        /// Accepts the calibration.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Resets the current state of the calibration to the default with candidates.
        /// </summary>
        void LeaveCalibrationState();

        /// <summary>
        /// Clears the envelope that TryAddPointUsingEnvelope takes its points from.
        /// </summary>
        void ClearEnvelope();
    }
}
