/*
 * Builds the ray description for the calculator as a list of propagation modes and a list of
 * interface behaviors. With a usable wedge it records Mode1 for the wedge leg and Mode13 at the
 * interface; without one, only Mode10 is recorded. The specimen's wave type then appends one final
 * mode, so the list holds two modes with a wedge and one without.
 */
using System;
using DelayCalculatorCLI;
using Minoza.BusinessCore.FocalLaws;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.DelayCalculator.Converters
{
    internal static class RayInformationConverter
    {
        internal static RayInformation ConvertToRayInformation(IPhasedArrayBeamGenerationParameters beamFormation)
        {
            var rayInformation = new RayInformation();
            if (SetupConverter.HasAnyWedge(beamFormation))
            {
                rayInformation.ModesPropagation.Add(ModePropagation.Mode1);
                rayInformation.BehaviorsAtInterfaces.Add(BehaviorAtInterface.Mode13);
            }
            else
            {
                rayInformation.BehaviorsAtInterfaces.Add(BehaviorAtInterface.Mode10);
            }

            var modePropagation = ConvertToModePropagation(beamFormation.Velocity.WaveType.Value);

            rayInformation.ModesPropagation.Add(modePropagation);
            return rayInformation;
        }

        /// <summary>
        /// Shear maps to Mode2 and longitudinal to Mode1; any other wave type throws.
        /// </summary>
        private static ModePropagation ConvertToModePropagation(WaveType waveType)
        {
            switch (waveType)
            {
                case WaveType.Shear:
                    return ModePropagation.Mode2;
                case WaveType.Longitudinal:
                    return ModePropagation.Mode1;
                default:
                    throw new NotSupportedException(nameof(WaveType));
            }
        }
    }
}
