/*
 * Implements the updater interface with members that do nothing. Every update, velocity setter and
 * attenuation override or restore returns without touching any state, so a caller can run the
 * whole update sequence on it without effect. The parameters property is a plain settable
 * auto-property: it holds whatever object is assigned and is null until then, and no method here
 * reads or fills it. The only member that fails is the request for the delay-calculator setup,
 * which throws instead of returning a value, so code that asks for a setup must expect this.
 */
using BaseUtil.Net.Value;
using DelayCalculatorCLI;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using Minoza.Model.Inspection;
using InspectionTechnique = Minoza.Model.Inspection.InspectionTechnique;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;
using System.Collections.Generic;
using VsaFiringLaw = Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw.VsaFiringLaw;

namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater
{
    /// <inheritdoc />
    internal class NullTfmCalculatorUpdater : ITfmCalculatorUpdater
    {
        /// <inheritdoc />
        public TfmCalculatorParametersBase TfmCalculatorParameters { get; set; }

        /// <inheritdoc />
        public TfmSetup GetTfmSetup()
        {
            // No setup object exists here to return, so every call throws NotSupportedException
            // rather than returning null; a caller that runs the update methods on this updater
            // and then asks for the setup fails at this point.
            throw new NotSupportedException();
        }

        /// <inheritdoc />
        public void SetLongitudinalVelocityInCalculatorParameters(double longitudinalVelocity)
        {
        }

        /// <inheritdoc />
        public void SetShearVelocityInCalculatorParameters(double shearVelocity)
        {
        }

        /// <inheritdoc />
        public void OverrideMaterialAttenuationCoefficients(double longitudinalWaveAttenuationCoefficient,
                                                            double shearWaveAttenuationCoefficient)
        {
        }

        /// <inheritdoc />
        public void RestoreMaterialAttenuationCoefficients(ISpecimen specimen)
        {
        }

        /// <inheritdoc />
        public void UpdateConfigurationInformation(ISpecimen specimen,
                                                   IPhasedArrayProbe probe,
                                                   IDictionary<WaveType, IVelocity> velocities)
        {
        }

        /// <inheritdoc />
        public void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset,
                                                   ISpecimen specimen,
                                                   ITotalFocusingMethodComputationZone zone)
        {
        }

        /// <inheritdoc />
        public void UpdateRayInformation(InspectionTechnique technique,
                                         IEnumerable<WaveType> waveTypesInReception,
                                         IEnumerable<WaveType> waveTypesInTransmission)
        {
        }

        /// <inheritdoc />
        public void UpdateActiveElements(IEnumerable<uint> pulsers, IEnumerable<uint> receivers)
        {
        }

        /// <inheritdoc />
        public void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe)
        {
        }
        /// <inheritdoc />
        public void UpdateVirtualSourceApertureSetup(VsaFiringLaw.VsaFiringLaw vsaFiringLaw, 
                                                     IReadOnlyList<uint> pulsers, 
                                                     double specimenVelocity)
        {
        }

        /// <inheritdoc />
        public void UpdateMatrixCaptureType(MatrixCaptureType matrixCaptureType)
        {
        }
    }
}
