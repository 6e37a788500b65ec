/*
 * Collects material parameters in plain fields and creates a MaterialClass from them. The
 * constructor calls Reset, which loads a mild-steel preset, and each Initialize overload also
 * starts from Reset before copying values from an existing material, a Material struct or a
 * MaterialSetup. The single setters change one field each. BuildResult checks only the key and
 * then passes every field, with the lock held since construction, to the MaterialClass
 * constructor. The fields are not reset after a build, so repeated calls create separate instances
 * with the same values.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    internal class MaterialClassBuilder : IMaterialClassBuilder
    {
        private string _key;
        private bool _hasShearVelocity;
        private double _shearVelocity;
        private double _longitudinalVelocity;
        private double _density;
        private double _longitudinalWaveAttenuationCoefficient;
        private double _shearWaveAttenuationCoefficient;
        /// <summary>
        /// Given to every material this builder creates, so all of them share one notification
        /// lock.
        /// </summary>
        private readonly INotificationLock _notificationLock;
        private bool _isReadOnly;

        public MaterialClassBuilder(INotificationLock notificationLock)
        {
            if (notificationLock == null)
            {
                throw new ArgumentNullException("notificationLock");
            }
            _notificationLock = notificationLock;
            Reset();
        }

        public IMaterialClass BuildResult()
        {
            Validate();

            var material = new MaterialClass(_key
                                             , _density
                                             , _longitudinalVelocity
                                             , _shearVelocity
                                             , _hasShearVelocity
                                             , _longitudinalWaveAttenuationCoefficient
                                             , _shearWaveAttenuationCoefficient
                                             , _notificationLock
                                             , _isReadOnly);
            return material;
        }

        public void Reset()
        {
            // Any call to an Initialize overload ends up changing only _isReadOnly here, because
            // each overload then overwrites every other field.
            _key = "Steel_Mild";
            _hasShearVelocity = true;
            _longitudinalVelocity = 5890;
            _shearVelocity = 3240;
            _density = 7.8;
            _longitudinalWaveAttenuationCoefficient = 0.087;
            _shearWaveAttenuationCoefficient = 0.174;
            _isReadOnly = false;
        }

        public void Initialize(IMaterialClass material)
        {
            Reset();
            _key = material.Key.Value;
            _hasShearVelocity = material.HasShearVelocity.Value;
            _longitudinalVelocity = material.LongitudinalVelocity.Value;
            // The shear velocity is copied even when the source has no shear. For a MaterialClass
            // source in that case, this reads its stored MinimalSpeed of 210.
            _shearVelocity = material.ShearWaveVelocity.Value;
            _density = material.Density.Value;
            _longitudinalWaveAttenuationCoefficient = material.LongitudinalWaveAttenuationCoefficient.Value;
            _shearWaveAttenuationCoefficient = material.ShearWaveAttenuationCoefficient.Value;
        }

        public void Initialize(Material materialStruct)
        {
            Reset();
            _key = materialStruct.Key;
            _hasShearVelocity = materialStruct.HasShearVelocity;
            _longitudinalVelocity = materialStruct.LongitudinalWaveVelocity;
            _shearVelocity = materialStruct.ShearWaveVelocity;
            _density = materialStruct.Density;
            _longitudinalWaveAttenuationCoefficient = materialStruct.LongitudinalWaveAttenuationCoefficient;
            _shearWaveAttenuationCoefficient = materialStruct.ShearWaveAttenuationCoefficient;
        }

        public void Initialize(global::Minoza.BusinessCore.Setup.MaterialSetup materialSetup)
        {
            Reset();
            _key = materialSetup.Key;
            // The nullable shear velocity sets the flag. When it is absent, _shearVelocity falls
            // back to 3240, the same value Reset uses.
            _hasShearVelocity = materialSetup.ShearWaveVelocity.HasValue;
            _shearVelocity = materialSetup.ShearWaveVelocity ?? 3240;
            _longitudinalVelocity = materialSetup.LongitudinalWaveVelocity;
            _density = materialSetup.Density;
            _longitudinalWaveAttenuationCoefficient = materialSetup.LongitudinalWaveAttenuationCoefficient;
            _shearWaveAttenuationCoefficient = materialSetup.ShearWaveAttenuationCoefficient;
        }

        public void SetKey(string key)
        {
            _key = key;
        }

        public void SetShearVelocity(double shearVelocity)
        {
            _shearVelocity = shearVelocity;
        }

        public void SetLongitudinalVelocity(double longitudinalVelocity)
        {
            _longitudinalVelocity = longitudinalVelocity;
        }

        public void SetHasShearVelocity(bool hasShearVelocity)
        {
            _hasShearVelocity = hasShearVelocity;
        }

        public void SetDensity(double density)
        {
            _density = density;
        }

        public void SetLongitudinalWaveAttenuationCoefficient(double longitudinalWaveAttenuationCoefficient)
        {
            _longitudinalWaveAttenuationCoefficient = longitudinalWaveAttenuationCoefficient;
        }

        public void SetShearWaveAttenuationCoefficient(double shearWaveAttenuationCoefficient)
        {
            _shearWaveAttenuationCoefficient = shearWaveAttenuationCoefficient;
        }

        public void SetReadOnly(bool isReadOnly)
        {
            _isReadOnly = isReadOnly;
        }

        #region Private Methods

        /// <summary>
        /// Only the key is checked: a null, empty or whitespace-only key throws
        /// InvalidOperationException before any value is built. Numbers are not checked here.
        /// </summary>
        private void Validate()
        {
            if (String.IsNullOrWhiteSpace(_key))
            {
                throw new InvalidOperationException("Key is empty or null");
            }
        }
        #endregion
    }
}
