/*
 * Builds an IMaterialClass. Reset it or Initialize it from an existing material or a Material
 * struct, adjust single fields with the Set methods, then call BuildResult.
 */
namespace Minoza.BusinessCore.Specimen
{
    public interface IMaterialClassBuilder
    {
        IMaterialClass BuildResult();
        void Reset();
        void Initialize(IMaterialClass material);
        void Initialize(Material materialStruct);
        void SetKey(string key);
        /// <summary>
        /// Unlike SetAllValues, shear velocity is a plain double here. Its presence is set
        /// separately through SetHasShearVelocity.
        /// </summary>
        void SetShearVelocity(double shearVelocity);
        void SetLongitudinalVelocity(double longitudinalVelocity);
        void SetHasShearVelocity(bool hasShearVelocity);
        void SetDensity(double density);
        void SetLongitudinalWaveAttenuationCoefficient(double longitudinalWaveAttenuationCoefficient);
        void SetShearWaveAttenuationCoefficient(double shearWaveAttenuationCoefficient);
    }
}
