namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using System;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.Layout;
    using Minoza.Model.Reading;

    /// <summary>
    /// Interface for TCG calibration management.
    /// </summary>
    public interface ITcgCalibration
    {
        /// <summary>
        /// An event raised for each change in curve data.
        /// </summary>
        event EventHandler CurveDataChanged;

        /// <summary>
        /// Gets the Id of the source group on which the TCG calibration is made on.
        /// </summary>
        uint SourceGroupId
        {
            // SourceGroupId and SourceGroupUserName identify the same source group.
            get;
        }

        /// <summary>
        /// Gets the user name of the source group on which the TCG calibration is made on.
        /// </summary>
        string SourceGroupUserName
        {
            // This is the user-facing name of the group whose ID is SourceGroupId.
            get;
        }

        /// <summary>
        /// Gets the source layout related to the source group on which the TCG calibration is made on.
        /// </summary>
        ILayout LayoutDisplayed
        {
            // This is the layout belonging to the source group.
            get;
        }

        /// <summary>
        /// Gets the readings of the group used for TCG calibration measurements.
        /// </summary>
        IObservableReadOnlyList<IReading> Readings
        {
            // The readings come from the source group and are observable.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the TCG is considered as calibrated.
        /// </summary>
        IValueProperty<bool> IsCalibrated
        {
            // IsCalibrated is a property, so it reports state rather than performing a
            // calibration.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the modification is local to the current context or affular to all active contexts.
        /// </summary>
        IValueProperty<bool> IsModificationByContext
        {
            // When this is true, edits stay in the current context; when false, they apply to all
            // active contexts.
            get;
        }

        /// <summary>
        /// Gets the context selector interface.
        /// </summary>
        IContextSelector ContextSelector
        {
            // The selected context decides where points are added.
            get;
        }

        /// <summary>
        /// Gets the TCG section editor interface.
        /// </summary>
        ITcgSectionEditor TcgSectionEditor
        {
            // The section editor bounds the context range by angle and by index.
            get;
        }

        /// <summary>
        /// Gets the AScan start of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> AScanStart
        {
            // AScanStart and AScanRange together set the measurement window.
            get;
        }

        /// <summary>
        /// Gets the AScan range of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> AScanRange
        {
            // The range is added to AScanStart.
            get;
        }

        /// <summary>
        /// Gets the general gain of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> GeneralGain
        {
            // GeneralGain is separate from GainOffset.
            get;
        }

        /// <summary>
        /// Gets the gain offset of the pulse-echo measurement window.
        /// </summary>
        INumericProperty<double> GainOffset
        {
            // GainOffset is applied in addition to GeneralGain.
            get;
        }

        /// <summary>
        /// Gets the start position of gate A.
        /// </summary>
        INumericProperty<double> GateAStart
        {
            // Gate A is described by start, width, threshold and configuration type.
            get;
        }

        /// <summary>
        /// Gets the width of gate A.
        /// </summary>
        INumericProperty<double> GateAWidth
        {
            // The width adds to GateAStart.
            get;
        }

        /// <summary>
        /// Gets the threshold value of gate A.
        /// </summary>
        INumericProperty<double> GateAThreshold
        {
            // This is gate A's threshold.
            get;
        }

        /// <summary>
        /// Gets the config type of gate A.
        /// </summary>
        IChoiceProperty<GateConfigurationType> GateAConfigurationType
        {
            // This is gate A's configuration type.
            get;
        }

        /// <summary>
        /// Gets the reference amplitude used for TCG calibration.
        /// </summary>
        INumericProperty<double> ReferenceAmplitude
        {
            // Points are compared against this amplitude.
            get;
        }

        /// <summary>
        /// Gets the amplitude tolerance used for TCG calibration.
        /// </summary>
        INumericProperty<double> AmplitudeTolerance
        {
            // This sets how far a signal may differ from ReferenceAmplitude.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the "Remove selected" action is available.
        /// </summary>
        IValueProperty<bool> IsRemoveSelectedAvailable
        {
            // Check this before calling RemoveSelected.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the "New point" action is available.
        /// </summary>
        IValueProperty<bool> IsAddPointAvailable
        {
            // Check this before calling TryAddPoint.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the "Accept calibration" action is available.
        /// </summary>
        IValueProperty<bool> IsAcceptCalibrationAvailable
        {
            // Check this before calling AcceptCalibration.
            get;
        }

        /// <summary>
        /// Gets the Calibration editor object.
        /// </summary>
        ITcgEditor CurveData
        {
            // CurveData is an editor, despite its name.
            get;
        }

        /// <summary>
        /// Gets the read only list of the last context average points from Add point methode.
        /// </summary>
        IObservableReadOnlyList<TcgAveragePoint> LastContextAveragePoints
        {
            // These are the average points from the last add in each context.
            get;
        }

        /// <summary>
        /// Calculates the gain for a calibration point for the current context and adds it to the calibration if successful.
        /// </summary>
        /// <returns>The result type of the operation.</returns>
        SignalCorrectionByPositionAddPointResult TryAddPoint();

        /// <summary>
        /// Try to add multiple points using the signal stored in the A scan envelope.
        /// Add TCG points evenly spaced for a specific TCG machine context.
        /// A amplitude is taken into account for distribution and acceptation.
        /// </summary>
        /// <param name="isPointsAdded">True if some point are added.</param>
        /// <returns>True if calibration was succesful.</returns>
        SignalCorrectionByPositionAddPointResult TryAddPointUsingEnvelope(out bool isPointsAdded);

        /// <summary>
        /// Removes selected calibration point.
        /// </summary>
        void RemoveSelected();

        /// <summary>
        /// Remove all calibration during calibration process.
        /// </summary>
        void Reset();

        /// <summary>
        /// Accepts all calibration done for all context.
        /// </summary>
        void AcceptCalibration();

        /// <summary>
        /// Shall be called when user is leaving calibration state.
        /// </summary>
        void LeaveCalibrationState();

        /// <summary>
        /// Clear stored maximal envelope.
        /// </summary>
        void ClearEnvelope();
    }
}
