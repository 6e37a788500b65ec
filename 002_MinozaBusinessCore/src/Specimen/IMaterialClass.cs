/*
 * Describes a material by key, density, longitudinal and shear velocities and attenuation
 * coefficients, exposed as observable or bounded values, with bulk setters taking either raw
 * numbers or another material.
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
        /// Shear velocity and shear attenuation are nullable here, unlike the other inputs.
        /// </summary>
        void SetAllValues(string key, double density, double longitudinalVelocity, double? shearWaveVelocity, double longitudinalWaveAttenuationCoefficient, double? shearWaveAttenuationCoefficient);

        /// <summary>
        /// Sets all the material parameters from another instance of the occurence of material.
        /// </summary>
        void SetFromMaterial(IMaterialClass material);
    }
}
