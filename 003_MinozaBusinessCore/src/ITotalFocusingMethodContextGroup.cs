namespace Minoza.BusinessCore
{
    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value;
    using FoundationCLI.Geometry3D;
    using Minoza.BusinessCore.Calibration;
    using Minoza.BusinessCore.FullMatrixCapture;
    using Minoza.BusinessCore.Specimen;
    using Minoza.Model.Data;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using Minoza.Model.UltrasoundTechnology.Sizing;
    using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Group contract for total focusing method inspection on full-matrix-capture data, with its
    /// own contexts, pulser and receiver apertures, wave types and box gates.
    /// </summary>
    public interface ITotalFocusingMethodContextGroup : IContextGroup, IUltrasoundSettings
    {
        /// <summary>
        /// The new data source is passed as the argument; it is the same value that DataSource then
        /// returns.
        /// </summary>
        event Action<TfmDataSource> DataSourceChanged;

        IBoundedValue<double> IndexOffset { get; }

        IReadOnlyList<ITotalFocusingMethodContext> Contexts { get; }

        ITotalFocusingMethodContextCollection ContextCollection { get; }

        ITotalFocusingMethodComputationZone ComputationZone { get; }

        IObservableValue<IFullMatrixCaptureSettings> FullMatrixCaptureSettings { get; }

        IObservableReadOnlyList<uint> Pulsers { get; }

        /// <summary>
        /// Pulser and receiver apertures are element counts; each one spans from its First member
        /// to its Last member.
        /// </summary>
        IBoundedValue<int> PulserAperture { get; }

        IBoundedValue<int> FirstPulser { get; }

        IObservableReadOnlyList<uint> Receivers { get; }

        IBoundedValue<int> ReceiverAperture { get; }

        IBoundedValue<int> FirstReceiver { get; }

        IBoundedValue<int> LastPulser { get; }

        IBoundedValue<int> LastReceiver { get; }

        IObservableReadOnlyList<WaveType> WaveTypesInTransmission { get; }

        IObservableReadOnlyList<WaveType> WaveTypesInReception { get; }

        /// <summary>
        /// The setter and SetInspectionTechnique both change the technique; either one may be used.
        /// </summary>
        InspectionTechnique InspectionTechnique { get; set; }

        ITotalFocusingMethodAim Aim { get; }

        IObservableValue<bool> IsScattererDirectional { get; }

        IBoundedValue<double> ScattererAngle { get; }

        IBoundedValue<double> NumberOfPointsPerLongitudinalWavelength { get; }

        IBoundedValue<double> NumberOfPointsPerTransverseWavelength { get; }

        IBoundedValue<double> AmplitudeFidelity { get; }

        ISpecimen Specimen { get; }

        IReadOnlyList<IBoxGate> Gates { get; }

        IBoxGate GateA { get; }

        IBoxGate GateB { get; }

        IUncalibratedArea UncalibratedArea { get; }

        TfmDataSource DataSource { get; set; }

        /// <summary>
        /// When this is false, the TFM delays no longer match the current settings and must be
        /// recomputed before any result relies on them.
        /// </summary>
        bool AreDelaysUpToDate { get; }

        IReadOnlyDictionary<uint, LineSegment> ContextPositions { get; }

        ICurrentColumnUpdater CurrentColumnUpdater { get; set; }

        /// <summary>
        /// Sets the wave types.
        /// This function will also select the wave types for reception if no identical or
        /// compatible waveType is available in reception.
        /// </summary>
        /// <param name="waveTypesInTransmission">the transmission wave types to use</param>
        /// <param name="waveTypesInReception">the reception wave types to use</param>
        void SetWaveTypes(IReadOnlyList<WaveType> waveTypesInTransmission, IReadOnlyList<WaveType> waveTypesInReception);

        /// <summary>
        /// Set the inspection technique type
        /// </summary>
        /// <param name="inspectionTechnique">The inspection technique</param>
        void SetInspectionTechnique(InspectionTechnique inspectionTechnique);

        /// <summary>
        /// Picks the context from a scan and index offset pair, where the phased-array group
        /// instead uses a refracted angle.
        /// </summary>
        int GetContextID(double scanOffset, double indexOffset);

        /// <summary>
        /// Normalize the total number of pulse to fit the IQ size
        /// </summary>
        void ProgramGain();

        void UpdateFmcMode(FmcMode fmcMode);

        void UpdateEnvelopeEnabled(bool envelopeEnabled);

        /// <summary>
        /// The clearEnvelope callback lets the calibration reset the envelope being grabbed.
        /// </summary>
        ITfmTcgCalibration CreateTcgCalibration(ICalibrationEnvelopeGrabber envelopeGrabber, Minoza.Model.Display.UnitSystem unitSystem, Action clearEnvelope);

        /// <summary>
        /// Get the context with the given index
        /// </summary>
        /// <param name="index">The context id</param>
        /// <returns>The context, null if the index is invalid</returns>
        ITotalFocusingMethodContext TryGetContext(int index);

        /// <summary>
        /// Must be called after the inspection type changes so that values that depend on it are
        /// refreshed.
        /// </summary>
        void OnInspectionTypeChanged();
    }
}
