using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A material of the unit-under-test.
    /// </summary>
    public interface IMaterial : IEquatable<IMaterial>
    {
        /// <summary>
        /// The key.
        /// </summary>
        IValueProperty<string> Key { get; }

        /// <summary>
        /// The localized name.
        /// </summary>
        IValueProperty<string> Name { get; }

        /// <summary>
        /// The velocity of longitudinal waves, in meters/second. 
        /// </summary>
        INumericProperty<double> LongitudinalWaveVelocity { get; }

        /// <summary>
        /// The velocity of shear waves, in meters/second. 
        /// </summary>
        INumericProperty<double> ShearWaveVelocity { get; }

        /// <summary>
        /// Determines if the material has a shear wave value
        /// </summary>
        IValueProperty<bool> HasShearVelocity { get; }

        /// <summary>
        /// The material's density.
        /// </summary>
        INumericProperty<double> Density { get; }

        /// <summary>
        /// Gets or sets longitudinal wave attenuation coefficient at a frequency of 1 Mhz
        /// </summary>
        INumericProperty<double> LongitudinalWaveAttenuationCoefficient { get; }

        /// <summary>
        /// Gets or sets shear wave attenuation coefficient at a frequency of 1 Mhz
        /// </summary>
        INumericProperty<double> ShearWaveAttenuationCoefficient { get; }
    }
}
