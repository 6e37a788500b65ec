namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Display;
    using Minoza.Model.UltrasoundTechnology.Calibration;
    using Minoza.Model.UltrasoundTechnology.Gate;

    /// <summary>
    /// Defines TFM extra features.
    /// </summary>
    public interface ITfmTechnology
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether phase coherence is supported for this platform.
        /// </summary>
        bool IsPhaseCoherenceSupported
        {
            // Check this before offering TfmMode.Pci or the phase coherence options in the capture
            // settings editor.
            get;
        }

        /// <summary>
        /// Gets a value indicating whether plane wave imaging is supported for this platform.
        /// </summary>
        bool IsPlaneWaveImagingSupported
        {
            // Check this before offering MatrixCaptureType.PlaneWaveImaging as a choice.
            get;
        }
        #endregion

        #region Public interfaces

        /// <summary>
        /// Create the editor for the FMC settings.
        /// </summary>
        /// <param name="groupSelector">
        /// Collection, among those configured by the setting-model client, among which the observed group should
        /// be selected.
        /// </param>
        /// <returns>The editor for the FMC settings.</returns>
        IFullMatrixCaptureSettingsEditor CreateFullMatrixCaptureSettingsEditor(
            IReadOnlyChoiceProperty<IGroup> groupSelector);

        /// <summary>
        /// Create the editor for a boxgate.
        /// </summary>
        /// <param name="groupSelector">
        /// Collection, among those configured by the setting-model client, among which the observed group should
        /// be selected.
        /// </param>
        /// <param name="gateId">Identifier of the BoxGate.</param>
        /// <param name="unitSystem">Unit in which the TFM grid is displayed.</param>
        /// <returns>The editor for the boxgate.</returns>
        IBoxGateEditor CreateGateEditor(
            IReadOnlyValueProperty<IGroup> groupSelector,
            GateID gateId,
            UnitSystem unitSystem);

        /// <summary>
        /// Create the FMC/Tfm data source editor.
        /// </summary>
        /// <param name="groupSelector">
        /// Collection, among those configured by the setting-model client, among which the observed group should
        /// be selected.
        /// </param>
        /// <returns>The FMC data source editor.</returns>
        Data.ITfmDataSourceEditor CreateDataSourceEditor(IReadOnlyValueProperty<IGroup> groupSelector);

        /// <summary>
        /// Create the Vsa firing law editor.
        /// </summary>
        /// <param name="groupSelector">
        /// Collection, among those configured by the setting-model client, among which the observed group should
        /// be selected.
        /// </param>
        /// <returns>The Vsa firing law editor.</returns>
        IVsaFiringLawEditor CreateVsaFiringLawEditor(IReadOnlyValueProperty<IGroup> groupSelector);
        #endregion
    }
}
