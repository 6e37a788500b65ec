
namespace Minoza.BusinessCore.Specimen
{
    /// <summary>
    /// A class builder for MaterialClass
    /// </summary>
    public interface IMaterialClassBuilder
    {
        /// <summary>
        /// Build the MaterialClass
        /// </summary>
        IMaterialClass BuildResult();

        /// <summary>
        /// Reset all the attribute
        /// </summary>
        void Reset();

        /// <summary>
        /// Seeds the builder from an existing material or a material struct before individual
        /// setters refine it.
        /// </summary>
        void Initialize(IMaterialClass material);
        void Initialize(Material materialStruct);
        void SetKey(string key);
        void SetShearVelocity(double shearVelocity);
        void SetLongitudinalVelocity(double longitudinalVelocity);
        /// <summary>
        /// Shear velocity and attenuation are ignored when this is false.
        /// </summary>
        void SetHasShearVelocity(bool hasShearVelocity);
        void SetDensity(double density);
        void SetLongitudinalWaveAttenuationCoefficient(double longitudinalWaveAttenuationCoefficient);
        void SetShearWaveAttenuationCoefficient(double shearWaveAttenuationCoefficient);
    }
}
