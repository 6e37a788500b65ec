/*
 * Material with an observable key and shear flag plus bounded velocities, density and attenuation
 * coefficients. It can be compared for equality. Values can be changed through the exposed
 * objects, set all at once, or copied from another material.
 */
using System;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IMaterialClass : IEquatable<IMaterialClass>
    {
        IObservableValue<string> Key { get; }

        IBoundedValue<double> LongitudinalVelocity { get; }

        IBoundedValue<double> ShearWaveVelocity { get; }

        IObservableValue<bool> HasShearVelocity { get; }

        IBoundedValue<double> Density { get; }

        IBoundedValue<double> LongitudinalWaveAttenuationCoefficient { get; }

        IBoundedValue<double> ShearWaveAttenuationCoefficient { get; }

        /// <summary>
        /// Shear velocity and shear attenuation are nullable here, so a material with no shear data
        /// can be set in a single call.
        /// </summary>
        void SetAllValues(string key, double density, double longitudinalVelocity,
            double? shearWaveVelocity, double longitudinalWaveAttenuationCoefficient, double? shearWaveAttenuationCoefficient);

        void SetFromMaterial(IMaterialClass material);
    }
}
