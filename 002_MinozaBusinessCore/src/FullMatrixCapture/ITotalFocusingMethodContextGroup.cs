using System;
using System.Collections.Generic;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Collections;
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    ///     Handler raised when a computation zone changes
    /// </summary>
    public delegate void ComputationZoneChanged();

    /// <summary>
    ///     Handler raised when an aim computation changes
    /// </summary>
    public delegate void AimChanged();

    /// <summary>
    ///     Specify a context group for total focusing method applications
    /// </summary>
    public interface ITotalFocusingMethodContextGroup : IContextGroup
    {
        /// <summary>
        ///     Raised when data source changed.
        /// </summary>
        event Action<TfmDataSource> DataSourceChanged;

        /// <summary>
        ///     Raised when total focusing method mode changed.
        /// </summary>
        event Action TfmModeChanged;

        /// <summary>
        ///     Raised when full matrix capture settings changed.
        /// </summary>
        event Action FullMatrixCaptureSettingsChanged;

        /// <summary>
        ///     Gets the index offset.
        /// </summary>
        IBoundedValue<double> IndexOffset { get; }

        /// <summary>
        ///     Gets all contexts.
        /// </summary>
        IReadOnlyList<ITotalFocusingMethodContext> Contexts { get; }

        /// <summary>
        ///     Gets the contexts collection.
        /// </summary>
        ITotalFocusingMethodContextCollection ContextCollection { get; }

        /// <summary>
        ///     Gets the computation zone.
        /// </summary>
        ITotalFocusingMethodComputationZone ComputationZone { get; }

        /// <summary>
        /// Gets or sets the full matrix capture settings.
        /// </summary>
        IFullMatrixCaptureSettings FullMatrixCaptureSettings { get; set; }

        /// <summary>
        ///     Gets all available pulsers.
        /// </summary>
        IObservableReadOnlyList<uint> Pulsers { get; }

        /// <summary>
        ///     Gets the pulser aperture.
        /// </summary>
        IBoundedValue<int> PulserAperture { get; }

        /// <summary>
        ///     Gets the first pulser.
        /// </summary>
        IBoundedValue<int> FirstPulser { get; }

        /// <summary>
        ///     Gets all available receivers.
        /// </summary>
        IObservableReadOnlyList<uint> Receivers { get; }

        /// <summary>
        ///     Gets the receiver aperture.
        /// </summary>
        IBoundedValue<int> ReceiverAperture { get; }

        /// <summary>
        ///     Gets the first receiver.
        /// </summary>
        IBoundedValue<int> FirstReceiver { get; }

        /// <summary>
        /// Gets the last pulser.
        /// </summary>
        IBoundedValue<int> LastPulser { get; }

        /// <summary>
        /// Gets the last receiver.
        /// </summary>
        IBoundedValue<int> LastReceiver { get; }

        /// <summary>
        ///     Gets all available wave types in transmission.
        /// </summary>
        IObservableReadOnlyList<WaveType> WaveTypesInTransmission { get; }

        /// <summary>
        ///     Gets all available wave types in reception.
        /// </summary>
        IObservableReadOnlyList<WaveType> WaveTypesInReception { get; }

        /// <summary>
        ///     Gets or sets the inspection technique.
        /// </summary>
        InspectionTechnique InspectionTechnique { get; set; }

        /// <summary>
        ///     Gets the aim.
        /// </summary>
        ITotalFocusingMethodAim Aim { get; }

        /// <summary>
        ///     Gets a value indicating whether the reflector is directional.
        /// </summary>
        IObservableValue<bool> IsScattererDirectional { get; }

        /// <summary>
        ///     Gets the angle to the normal [deg] if reflector is directional.
        /// </summary>
        IBoundedValue<double> ScattererAngle { get; }

        /// <summary>
        ///     Gets the number of points per longitudinal wavelength [N].
        /// </summary>
        IBoundedValue<double> NumberOfPointsPerLongitudinalWavelength { get; }

        /// <summary>
        ///     Gets the number of points per shear wavelength [N].
        /// </summary>
        IBoundedValue<double> NumberOfPointsPerTransverseWavelength { get; }

        /// <summary>
        ///     Gets the amplitude fidelity [%].
        /// </summary>
        IBoundedValue<double> AmplitudeFidelity { get; }

        /// <summary>
        ///     Gets the phased array coherence white noise filter.
        /// </summary>
        IPciWhiteNoiseFilter PciWhiteNoiseFilter { get; }

        /// <summary>
        ///     Gets the specimen.
        /// </summary>
        ISpecimen Specimen { get; }

        /// <summary>
        ///     Gets the box gates.
        /// </summary>
        IReadOnlyList<IBoxGate> Gates { get; }

        /// <summary>
        ///     Gets the A gate.
        /// </summary>
        IBoxGate GateA { get; }

        /// <summary>
        ///     Gets the B gate.
        /// </summary>
        IBoxGate GateB { get; }

        /// <summary>
        ///     Gets the uncalibrated area.
        /// </summary>
        Model.UltrasoundTechnology.Calibration.IUncalibratedArea UncalibratedArea { get; }

        /// <summary>
        ///     Gets or sets the data source.
        /// </summary>
        TfmDataSource DataSource { get; set; }

        /// <summary>
        ///     Defines if the total focussing method coefficients can be computed for this data.
        /// </summary>
        /// <returns>True if coefficients are up to date, otherwise false.</returns>
        bool AreCoefficientsUpToDate { get; }

        /// <summary>
        ///     Gets or sets the current column updater.
        /// </summary>
        ICurrentColumnUpdater CurrentColumnUpdater { get; set; }

        /// <summary>
        ///     Gets the virtual source aperture firing law.
        /// </summary>
        IVsaFiringLaw VsaFiringLaw { get; }

        /// <summary>
        ///     Gets the matrix capture type.
        /// </summary>
        MatrixCaptureType MatrixCaptureType { get; }

        /// <summary>
        ///     Sets all wave types.
        /// </summary>
        /// <param name="waveTypesInTransmission">New list of wave types in transmission.</param>
        /// <param name="waveTypesInReception">New list of wave types in reception.</param>
        void SetWaveTypes(IReadOnlyList<WaveType> waveTypesInTransmission, IReadOnlyList<WaveType> waveTypesInReception);

        /// <summary>
        ///     Sets the inspection technique.
        /// </summary>
        /// <param name="inspectionTechnique">New inspection technique.</param>
        void SetInspectionTechnique(InspectionTechnique inspectionTechnique);

        /// <summary>
        ///     Gets the context id.
        /// </summary>
        /// <param name="scanOffset"> Scan offset [m]</param>
        /// <param name="indexOffset">Index offset [m]</param>
        /// <returns>Context id between 1-Number of context.</returns>
        int GetContextID(double scanOffset, double indexOffset);

        /// <summary>
        ///     Program the gain.
        /// </summary>
        void ProgramGain();

        /// <summary>
        ///     Use material attenuation coefficients for aim estimation.
        /// </summary>
        bool UseMaterialAttenuationCoefficientsForAim { get; set; }

        /// <summary>
        /// Is phased coherence enable.
        /// </summary>
        bool IsPhasedCoherenceEnabled();

        /// <summary>
        ///     Gets or sets the TFM mode.
        /// </summary>
        TfmMode TfmMode { get; set; }

        /// <summary>
        ///     Gets or sets if the envelope mode must be enabled.
        /// </summary>
        bool IsEnvelopeEnabled { get; set; }

        /// <summary>
        /// Creates a TFM Calibration from the data source and the specified envelope grabber.
        /// </summary>
        /// <param name="envelopeGrabber">Envelope grabber used to grab calibration reference echoes.</param>
        /// <param name="unitSystem">Unit system of the curve.</param>
        /// <param name="clearEnvelope">Delegate used to clear the current envelope (resets)</param>
        /// <returns>A TFM Calibration to be used in a <see cref="CalibrationManager"/>.</returns>
        ITfmTcgCalibration CreateTcgCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, Model.Display.UnitSystem unitSystem, Action clearEnvelope);
        /// <summary>
        /// Returns the total focusing method context at the given index.
        /// </summary>
        ITotalFocusingMethodContext TryGetContext(int index);

        /// <summary>
        /// Handles logic when inspection type changes
        /// </summary>
        void OnInspectionTypeChanged();

        /// <summary>
        /// Handles logic when matrix capture type changes
        /// </summary>
        void OnMatrixCaptureTypeChanged();
    }
}
