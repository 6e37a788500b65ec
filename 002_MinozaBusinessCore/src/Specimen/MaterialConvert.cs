/*
 * Maps between the MaterialSetup data object and MaterialClass in both directions. In a setup, a
 * null ShearWaveVelocity stands for a material without shear. Each material created here gets its
 * own new NotificationLock(null) and is writable.
 */
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Specimen;

namespace Minoza.BusinessCore.Specimen
{
    public static class MaterialConvert
    {
        /// <summary>
        /// Shear velocity becomes null when the material has no shear, but the shear attenuation is
        /// copied in every case.
        /// </summary>
        public static MaterialSetup ConvertMaterialClassToSetup(IMaterialClass material)
        {
            return new MaterialSetup()
            {
                Key = material.Key.Value,
                LongitudinalWaveVelocity = material.LongitudinalVelocity.Value,
                ShearWaveVelocity = material.HasShearVelocity.Value ? material.ShearWaveVelocity.Value : null,
                Density = material.Density.Value,
                LongitudinalWaveAttenuationCoefficient = material.LongitudinalWaveAttenuationCoefficient.Value,
                ShearWaveAttenuationCoefficient = material.ShearWaveAttenuationCoefficient.Value
            };
        }

        public static IMaterialClass ConvertSetupToMaterialClass(MaterialSetup material)
        {
            // A missing shear velocity passes 3240 with the flag false. The MaterialClass
            // constructor then stores MinimalSpeed instead, so a round trip back to a setup still
            // gives a null shear velocity.
            var materialStruct = new MaterialClass(material.Key, material.Density, material.LongitudinalWaveVelocity, material.ShearWaveVelocity ?? 3240, material.ShearWaveVelocity.HasValue,
                                                   material.LongitudinalWaveAttenuationCoefficient, material.ShearWaveAttenuationCoefficient, new NotificationLock(null), false);
            return materialStruct;
        }

        public static MaterialClass ConvertSetupToTypedMaterialClass(MaterialSetup material)
        {
            // Same construction as ConvertSetupToMaterialClass, but it returns the concrete type
            // so callers can use internal members such as SetReadOnly.
            var materialStruct = new MaterialClass(material.Key, material.Density, material.LongitudinalWaveVelocity, material.ShearWaveVelocity ?? 3240, material.ShearWaveVelocity.HasValue,
                                                   material.LongitudinalWaveAttenuationCoefficient, material.ShearWaveAttenuationCoefficient, new NotificationLock(null), false);
            return materialStruct;
        }
    }
}
