namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using System;
    using System.Collections.Generic;

    using BaseUtil.Net;
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Filter;
    using Minoza.Model.Inspection;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Gate;

    /// <summary>
    /// Define the TFM (partial) configuration.
    /// </summary>
    public interface ITotalFocusingMethodFormation
    {
        #region Properties

        /// <summary>
        /// Gets the columns collection.
        /// </summary>
        IColumnCollection Columns
        {
            // Columns, CurrentColumnIndex and CurrentIndexPosition describe the same selection;
            // CurrentColumnIndexChanged is raised when the index moves.
            get;
        }

        /// <summary>
        /// Gets the current column index.
        /// </summary>
        int CurrentColumnIndex
        {
            get;
        }

        /// <summary>
        /// Gets the current index position.
        /// </summary>
        double CurrentIndexPosition
        {
            get;
        }

        /// <summary>
        /// Gets the computation zone representation of the group.
        /// </summary>
        IComputationZone ComputationZone
        {
            get;
        }

        /// <summary>
        /// Gets the interface defining the gather Aim.
        /// </summary>
        IAim Aim
        {
            get;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the fall back material to temperature is weld metal or not.
        /// </summary>
        /// <remarks>Weld metal has different set of attenuation coefficients used for gather aim.</remarks>
        bool UseMaterialAttenuationCoefficientsForAim
        {
            // Unlike most members here this is a plain value with a setter, so changing it raises
            // no property notification of its own.
            get; set;
        }

        /// <summary>
        /// Gets list of available pulsers index.
        /// </summary>
        IObservableReadOnlyList<uint> Pulsers
        {
            get;
        }

        /// <summary>
        /// Gets list of available receivers index.
        /// </summary>
        IObservableReadOnlyList<uint> Receivers
        {
            get;
        }

        /// <summary>
        /// Gets the wave types configuration.
        /// </summary>
        IChoiceProperty<WaveTypeSets> WaveSets
        {
            // Callers keep this in step with the inspection technique through
            // UpdateInspectionTechnique and UpdateAvailableWaveTypeSets rather than setting it
            // alone.
            get;
        }

        /// <summary>
        /// Gets the inspection technique.
        /// </summary>
        IChoiceProperty<InspectionTechnique> InspectionTechnique
        {
            get;
        }

        /// <summary>
        /// Gets the system pulser frequency (must be kept in
        /// line with related TFM/UT settings in TPF).
        /// </summary>
        INumericProperty<double> PulserFrequency
        {
            // Other settings depend on this value, so a change here may require related settings
            // elsewhere to be updated.
            get;
        }

        /// <summary>
        /// Gets the PCI white noise filter settings.
        /// </summary>
        ///
        /// <remarks>
        /// This property is temporarly read-only (no setter) as
        /// OmniPC and Mx should use default values.
        /// And setup edition tools should change value using another way.
        /// </remarks>
        ///
        IPciWhiteNoiseFilter PciWhiteNoiseFilter
        {
            get;
        }

        /// <summary>
        /// Gets the system pulse with (must be kept in
        /// line with related TFM/UT settings in TPF).
        /// </summary>
        INumericProperty<double> PulseWidth
        {
            // When AutomaticPulseWidth is true this value is driven automatically instead of by
            // the user.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the pulse width is automatically defined.
        /// </summary>
        IValueProperty<bool> AutomaticPulseWidth
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the scatterer is directional.
        /// </summary>
        IObservableValue<bool> IsScattererDirectional
        {
            get;
        }

        /// <summary>
        /// Gets the scatterer angle.
        /// </summary>
        INumericProperty<double> ScattererAngle
        {
            // Meaningful only while IsScattererDirectional is true.
            get;
        }

        /// <summary>
        /// Gets the number of grid points per longitudinal wavelength.
        /// </summary>
        INumericProperty<double> NumberOfPointsPerLongitudinalWavelength
        {
            get;
        }

        /// <summary>
        /// Gets the number of grid points per transverse wavelength.
        /// </summary>
        INumericProperty<double> NumberOfPointsPerTransverseWavelength
        {
            get;
        }

        /// <summary>
        /// Gets the amplitude fidelity ratio in the beam computation.
        /// </summary>
        INumericProperty<double> AmplitudeFidelity
        {
            get;
        }

        /// <summary>
        /// Gets the TX matrix sparsity.
        /// </summary>
        IChoiceProperty<TxMatrixSparsityType> TxMatrixSparsity
        {
            get;
        }

        /// <summary>
        /// Gets or sets the filter.
        /// </summary>
        FilterInfo Filter
        {
            // The value set here should be one of AvailableFilters, and setting it is expected to
            // fail or be ignored while IsFilterReadOnly is true.
            get; set;
        }

        /// <summary>
        /// Gets the available filters.
        /// </summary>
        IReadOnlyList<FilterInfo> AvailableFilters
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating whether the available filter is read only.
        /// </summary>
        bool IsFilterReadOnly
        {
            get;
        }

        /// <summary>
        /// Gets index of first pulser in pulser aperture.
        /// </summary>
        ///
        /// <remarks>
        /// Should be equal to <see cref="NumericValueData{T}.PreferredMinimum"/> iff <see cref="FirstReceiver"/>
        /// is equal to <see cref="FirstPulser"/>, and should be equal to <see cref="NumericValueData{T}.AllowedMinimum"/>
        /// otherwise. Its value should be such that the last pulser index is included within its allowed range.
        /// </remarks>
        ///
        INumericProperty<int> FirstPulser
        {
            // FirstPulser, LastPulser and PulserAperture are linked, so changing one can move the
            // allowed range of the others.
            get;
        }

        /// <summary>
        /// Gets index of last pulser in pulser aperture.
        /// </summary>
        ///
        /// <remarks>
        /// Its value should be such that it is included within its allowed range.
        /// </remarks>
        ///
        INumericProperty<int> LastPulser
        {
            get;
        }

        /// <summary>
        /// Gets the number of pulsers
        /// </summary>
        INumericProperty<int> PulserAperture
        {
            get;
        }

        /// <summary>
        /// Gets the number of receivers
        /// </summary>
        INumericProperty<int> ReceiverAperture
        {
            get;
        }

        /// <summary>
        /// Gets index of first receiver in pulser aperture.
        /// </summary>
        INumericProperty<int> FirstReceiver
        {
            // The receiver range is linked to the pulser range through the FirstPulser rule above.
            get;
        }

        /// <summary>
        /// Gets index of last receiver in pulser aperture.
        /// </summary>
        INumericProperty<int> LastReceiver
        {
            get;
        }

        /// <summary>
        /// Gets list of boxgates.
        /// </summary>
        IReadOnlyList<IBoxGate> Gates
        {
            get;
        }

        /// <summary>
        /// Gets the gate A used by the boxgate editor.
        /// </summary>
        IBoxGate GateA
        {
            // GateA and GateB are the editor's views and may also appear in Gates.
            get;
        }

        /// <summary>
        /// Gets the gate B used by the boxgate editor.
        /// </summary>
        IBoxGate GateB
        {
            get;
        }

        /// <summary>
        /// Gets the uncalibrated area used by the boxgate editor.
        /// </summary>
        IUncalibratedArea UncalibratedArea
        {
            get;
        }

        /// <summary>
        /// Gets the VSA firing law.
        /// </summary>
        ///
        /// <remarks>
        /// VSA firing law properties are read only if <see cref="MatrixCaptureType"/> is set
        /// to <see cref="MatrixCaptureType.FullMatrixCapture"/>.
        /// </remarks>
        ///
        IVsaFiringLaw VsaFiringLaw
        {
            // MatrixCaptureTypeChanged is raised when the capture type changes, and listeners
            // should re-read this law at that point.
            get;
        }

        /// <summary>
        /// Gets the type of matrix capture used by the active TFM-UT group.
        /// </summary>
        ///
        /// <remarks>
        /// This setting choose between Full Matrix Capture or Plane Wave Imaging,
        /// and drive the <see cref="VsaFiringLaw"/> settings.
        /// </remarks>
        ///
        MatrixCaptureType MatrixCaptureType
        {
            get;
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised when the current column index changed.
        /// </summary>
        event Action CurrentColumnIndexChanged;

        /// <summary>
        /// Raised when the TFM mode changed.
        /// </summary>
        event Action TfmModeChanged;

        /// <summary>
        /// Raised when the type of capture to use changed (FMC or PWI).
        /// </summary>
        event Action MatrixCaptureTypeChanged;
        #endregion

        #region Public methods
        /// <summary>
        /// Update the wavetypesets setting to mirror the selected inspection technique.
        /// </summary>
        ///
        /// <remarks>
        /// This method should be called when the inspection technique was changed.
        /// </remarks>
        ///
        void UpdateInspectionTechnique(Minoza.Model.Inspection.InspectionTechnique inspectionTechnique);

        /// <summary>
        /// Updates the wave type sets setting.
        /// </summary>
        /// <param name="waveSets">The wave type sets to use.</param>
        void UpdateWaveTypeSets(WaveTypeSets waveSets);

        /// <summary>
        /// Updates the available wave type sets.
        /// </summary>
        ///
        /// <remarks>
        /// This method is called when inspection type is changed and if
        /// current WaveTypeSets is not available with new inspection type.
        /// </remarks>
        ///
        void UpdateAvailableWaveTypeSets();

        #endregion
    }
}
