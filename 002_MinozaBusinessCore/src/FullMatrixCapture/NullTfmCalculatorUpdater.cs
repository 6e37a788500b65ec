namespace Minoza.BusinessCore.FullMatrixCapture
{
    using System;
    using FullMatrixCaptureCalculator;
    using PhasedArray;
    using Specimen;

    /// <summary>
    /// Do-nothing updater for unsupported cases: every update is ignored so callers need no special
    /// handling, but GetTfmSetup throws.
    /// </summary>
    internal class NullTfmCalculatorUpdater : ITfmCalculatorUpdater
    {
        #region Implementation of ITfmCalculatorUpdater

        /// <summary>
        /// Gets the base TFM calculator parameters.
        /// </summary>
        /// <value>
        /// The TFM calculator parameters.
        /// </value>
        public TfmCalculatorParametersBase TfmCalculatorParameters { get; set; }

        /// <summary>
        /// Gets the TFM setup of the configurator.
        /// </summary>
        /// <returns><see cref="DelayCalculatorCLI.TfmSetup"/> value.</returns>
        public DelayCalculatorCLI.TfmSetup GetTfmSetup()
        {
            // There is no setup to return; callers must not ask this updater for one.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Sets the velocity.
        /// </summary>
        /// <param name="longitudinalVelocity">The longitudinal velocity.</param>
        public void SetLongitudinalVelocityInCalculatorParameters(double longitudinalVelocity)
        {
        }


        /// <summary>
        /// Sets the velocity.
        /// </summary>
        /// <param name="shearVelocity">The shear velocity.</param>
        public void SetShearVelocityInCalculatorParameters(double shearVelocity)
        {
        }

        /// <summary>
        /// Updates the configuration information.
        /// </summary>
        /// <param name="specimen">The specimen.</param>
        /// <param name="probe">The probe.</param>
        /// <param name="velocities">The velocities.</param>
        public void UpdateConfigurationInformation(ISpecimen specimen, IPhasedArrayProbe probe, System.Collections.Generic.IDictionary<Model.UltrasoundTechnology.WaveType, IVelocity> velocities)
        {

        }


        /// <summary>
        /// Updates the grid information for delays.
        /// </summary>
        /// <param name="indexOffset">The index offset.</param>
        /// <param name="specimen">The specimen.</param>
        /// <param name="zone">The zone.</param>
        public void UpdateGridInformationForDelays(BaseUtil.Net.Value.IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone zone)
        {

        }


        /// <summary>
        /// Updates the ray information.
        /// </summary>
        /// <param name="technique">The technique.</param>
        /// <param name="waveTypesInReception">The wave types in reception.</param>
        /// <param name="waveTypesInTransmission">The wave types in transmission.</param>
        public void UpdateRayInformation(TfmInspectionTechnique technique, System.Collections.Generic.IEnumerable<Model.UltrasoundTechnology.WaveType> waveTypesInReception, System.Collections.Generic.IEnumerable<Model.UltrasoundTechnology.WaveType> waveTypesInTransmission)
        {

        }


        /// <summary>
        /// Fully sets the ray information.
        /// </summary>
        /// <param name="technique">The technique.</param>
        /// <param name="waveTypesInReception">The wave types in reception.</param>
        /// <param name="waveTypesInTransmission">The wave types in transmission.</param>
        public void SetRayInformationInReception(TfmInspectionTechnique technique, System.Collections.Generic.IEnumerable<Model.UltrasoundTechnology.WaveType> waveTypesInReception, System.Collections.Generic.IEnumerable<Model.UltrasoundTechnology.WaveType> waveTypesInTransmission)
        {

        }


        /// <summary>
        /// Updates the active elements.
        /// </summary>
        /// <param name="pulsers">The pulsers.</param>
        /// <param name="receivers">The receivers.</param>
        public void UpdateActiveElements(System.Collections.Generic.IEnumerable<uint> pulsers, System.Collections.Generic.IEnumerable<uint> receivers)
        {

        }

        /// <summary>
        /// Update the grid used by aim calculation
        /// </summary>
        /// <param name="specimen">Specimen we are working on</param>
        /// <param name="probe">Probe we are working with</param>
        public void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {

        }
        #endregion
    }
}
