/*
 * Holds the acoustic properties of a specimen material as a value type: a key, density,
 * longitudinal velocity and attenuation, and optional shear velocity and attenuation flagged by
 * HasShearVelocity. The factory methods set the flag to match the values they are given. Equality
 * compares the key exactly and every number within tolerance.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Specimen
{
    [Serializable]
    public struct Material : IEquatable<Material>
    {
        public string Key; // Key is construct by concatenating the values of name, sub-type and type with dash (Ex: Acrylic-Undefined-UltraSoft)

        public double LongitudinalWaveVelocity;
        public bool HasShearVelocity;
        public double ShearWaveVelocity; //Available only when the HasShearVelocity is true;

        public double Density;
        public double LongitudinalWaveAttenuationCoefficient;
        public double ShearWaveAttenuationCoefficient; //Available only when the HasShearVelocity is true;

        /// <summary>
        /// Shear fields are not set, so they keep the struct default of 0, and HasShearVelocity is
        /// false.
        /// </summary>
        public static Material CreateWithLongitudinal(string key, double density, double longitudinalVelocity, double longitudinalWaveAttenuationCoefficient)
        {
            return new Material
            {
                Key = key,
                HasShearVelocity = false,
                LongitudinalWaveVelocity = longitudinalVelocity,
                Density = density,
                LongitudinalWaveAttenuationCoefficient = longitudinalWaveAttenuationCoefficient
            };
        }

        public static Material Create(string key, double density, double longitudinalVelocity, double shearVelocity, double longitudinalWaveAttenuationCoefficient, double shearWaveAttenuationCoefficient)
        {
            return new Material
            {
                Key = key,
                HasShearVelocity = true,
                ShearWaveVelocity = shearVelocity,
                LongitudinalWaveVelocity = longitudinalVelocity,
                Density = density,
                LongitudinalWaveAttenuationCoefficient = longitudinalWaveAttenuationCoefficient,
                ShearWaveAttenuationCoefficient = shearWaveAttenuationCoefficient
            };
        }

        /// <summary>
        /// The choice depends on shearVelocity alone. With a value it builds a shear material, and
        /// shearWaveAttenuationCoefficient must then have a value too, because .Value on an empty
        /// nullable throws InvalidOperationException. Without one, any shear attenuation passed is
        /// ignored.
        /// </summary>
        public static Material Create(string key, double density, double longitudinalVelocity, double? shearVelocity, double longitudinalWaveAttenuationCoefficient, double? shearWaveAttenuationCoefficient)
        {
            return shearVelocity.HasValue ? Create(key, density, longitudinalVelocity, shearVelocity.Value, longitudinalWaveAttenuationCoefficient, shearWaveAttenuationCoefficient.Value) : 
                CreateWithLongitudinal(key, density, longitudinalVelocity, longitudinalWaveAttenuationCoefficient);
        }
        public bool Equals(Material other)
        {
            // Shear values are compared even when HasShearVelocity is false. Materials from
            // CreateWithLongitudinal carry 0 there, so they match on those fields.
            return Key == other.Key && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(LongitudinalWaveVelocity, other.LongitudinalWaveVelocity) && HasShearVelocity == other.HasShearVelocity && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ShearWaveVelocity, other.ShearWaveVelocity) &&
                   BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(Density, other.Density) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(LongitudinalWaveAttenuationCoefficient, other.LongitudinalWaveAttenuationCoefficient) && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(ShearWaveAttenuationCoefficient, other.ShearWaveAttenuationCoefficient);
        }

        public override bool Equals(object other)
        {
            // A boxed value that is not a Material, including null, is never equal.
            return other is Material && Equals((Material) other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
