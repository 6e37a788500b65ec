using BaseUtil.Net.Value;
using DelayCalculatorCLI;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model.Inspection;
using InspectionTechnique = Minoza.Model.Inspection.InspectionTechnique;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System.Collections.Generic;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Provide methods to update the delay calculator
    /// </summary>
    internal interface ITfmCalculatorUpdater
    {
        /// <summary>
        /// Gets all parameters required for ITfmDelayCalculator.
        /// </summary>
        TfmCalculatorParametersBase TfmCalculatorParameters { get; }

        /// <summary>
        /// Gets the TFM setup.
        /// </summary>
        /// <returns>Setup with FMC Calculator.</returns>
        TfmSetup GetTfmSetup();

        /// <summary>
        /// Sets the longitudinal velocity in the parameters that will be used to update the calculator.
        /// </summary>
        /// <param name="longitudinalVelocity">Longitudinal velocity</param>
        void SetLongitudinalVelocityInCalculatorParameters(double longitudinalVelocity);

        /// <summary>
        /// Sets the shear velocity in the parameters that will be used to update the calculator.
        /// </summary>
        /// <param name="shearVelocity">Shear velocity</param>
        void SetShearVelocityInCalculatorParameters(double shearVelocity);

        /// <summary>
        /// Override specimen attenuation coefficients.
        /// </summary>
        /// <param name="longitudinalWaveAttenuationCoefficient">Attenuation coefficient in Neper to use for all specimen longitudinal waves</param>
        /// <param name="shearWaveAttenuationCoefficient">Attenuation coefficient in Neper to use for all specimen shear waves</param>
        void OverrideMaterialAttenuationCoefficients(double longitudinalWaveAttenuationCoefficient, double shearWaveAttenuationCoefficient);

        /// <summary>
        /// Restore specimen attenuation coefficients.
        /// </summary>
        /// <param name="specimen">Part under inspection</param>
        void RestoreMaterialAttenuationCoefficients(ISpecimen specimen);

        /// <summary>
        /// Updates the configuration information.
        /// </summary>
        /// <param name="specimen">The specimen.</param>
        /// <param name="probe">The phased array probe.</param>
        /// <param name="velocities">The specimen wave velocities.</param>
        void UpdateConfigurationInformation(ISpecimen specimen, IPhasedArrayProbe probe, IDictionary<WaveType, IVelocity> velocities);

        /// <summary>
        /// Updates the grid information for delays.
        /// </summary>
        void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone computationZone);

        /// <summary>
        ///     Update the ray information.
        /// </summary>
        void UpdateRayInformation(InspectionTechnique technique, IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission);

        /// <summary>
        ///     Update active elements.
        /// </summary>
        void UpdateActiveElements(IEnumerable<uint> pulsers, IEnumerable<uint> receivers);

        /// <summary>
        /// Updates the grid information for aim.
        /// </summary>
        /// <param name="specimen">The specimen.</param>
        /// <param name="probe">The phased array probe.</param>
        void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe);

        /// <summary>
        /// Updates virtual source system for VSA algorithms.
        /// </summary>
        /// <param name="vsaFiringLaw">virtual source system to use</param>
        /// <param name="pulsers">list of pulsers</param>
        /// <param name="specimenVelocity">velocity to use</param>
        void UpdateVirtualSourceApertureSetup(VsaFiringLaw.VsaFiringLaw vsaFiringLaw, IReadOnlyList<uint> pulsers, double specimenVelocity);

        /// <summary>
        /// Updates the matrix capture type
        /// </summary>
        /// <param name="matrixCaptureType">New matrix type</param>
        void UpdateMatrixCaptureType(MatrixCaptureType matrixCaptureType);
    }
}
