/*
 * Holds one material's acoustic properties: a key, longitudinal and shear wave velocities, a shear
 * flag, density and two attenuation coefficients. Each property is an observable or bounded value,
 * all built with the caller's notification lock and carrying a range, a fixed resolution and a
 * unit. Values are changed in place through SetAllValues or SetFromMaterial, and SetReadOnly
 * switches every value's read-only state together. Equality and hashing compare the key exactly
 * and the numbers approximately. The shear velocity and shear attenuation are ignored when the
 * shear flag is false.
 */
using System;
using BaseUtil.Net.Math;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;

namespace Minoza.BusinessCore.Specimen
{
    public class MaterialClass : IMaterialClass
    {
        #region Private Members

        private readonly ObservableValue<string> _key;
        private readonly BoundedValue<double> _longitudinalVelocity;
        private readonly BoundedValue<double> _shearVelocity;
        private readonly ObservableValue<bool> _hasShearVelocity;
        private readonly BoundedValue<double> _density;
        private readonly BoundedValue<double> _longitudinalWaveAttenuationCoefficient;
        private readonly BoundedValue<double> _shearWaveAttenuationCoefficient;

        #endregion

        #region Properties

        /// <summary>
        /// Velocities are bounded from 210 to 21000 m/s with a 0.1 step.
        /// </summary>
        internal static readonly double MinimalSpeed = 210.0;
        internal static readonly double MaximalSpeed = 21000.0;
        internal static readonly double SpeedResolution = 0.1;

        /// <summary>
        /// Density is bounded from 0 to 25 g/cm³ with a 0.01 step.
        /// </summary>
        internal static readonly double MinimalDensity = 0.0;
        internal static readonly double MaximalDensity = 25.0;
        internal static readonly double DensityResolution = 0.01;

        /// <summary>
        /// Both attenuation coefficients are bounded from 0 to 50 dB/(cm·MHz) with a 0.001 step.
        /// </summary>
        internal static readonly double MinimalAttenuationCoefficient = 0.0;
        internal static readonly double MaximalAttenuationCoefficient = 50.0;
        internal static readonly double AttenuationCoefficientResolution = 1e-3;


        #region IMateriaProperties

        public IObservableValue<string> Key
        {
            get
            {
                return _key;
            }
        }

        public IBoundedValue<double> LongitudinalVelocity
        {
            get
            {
                return _longitudinalVelocity;
            }
        }

        public IBoundedValue<double> ShearWaveVelocity
        {
            get
            {
                return _shearVelocity;
            }
        }

        public IObservableValue<bool> HasShearVelocity
        {
            get
            {
                return _hasShearVelocity;
            }
        }

        public IBoundedValue<double> Density
        {
            get
            {
                return _density;
            }
        }

        public IBoundedValue<double> LongitudinalWaveAttenuationCoefficient
        {
            get
            {
                return _longitudinalWaveAttenuationCoefficient;
            }
        }

        public IBoundedValue<double> ShearWaveAttenuationCoefficient
        {
            get
            {
                return _shearWaveAttenuationCoefficient;
            }
        }

        #endregion

        #endregion

        #region Constructor

        public MaterialClass(string key, double density, double longitudinalVelocity, double shearVelocity, bool hasShearVelocity,
                        double longitudinalWaveAttenuationCoefficient, double shearWaveAttenuationCoefficient, INotificationLock notificationLock, bool isReadOnly = false)
        {
            // The lock is required because every value below is built with it.
            if (notificationLock == null)
            {
                throw new ArgumentNullException("notificationLock");
            }
            // One builder per value type is reused for every field of that type, and each chain
            // starts with Reset(). The string passed to BuildResult names the field.
            var strBuilder = new ObservableValueBuilder<string>()
                                    {
                                        NotificationLock = notificationLock
                                    };
            var boolBuilder = new ObservableValueBuilder<bool>()
                                    {
                                        NotificationLock = notificationLock
                                    };
            var dblBuilder = new BoundedValueBuilder<double>()
                                {
                                    NotificationLock = notificationLock
                                };

            _key = strBuilder.Reset()
                             .SetValue(key)
                             .SetReadOnly(isReadOnly)
                             .BuildResult("MaterialClass._key");

            _hasShearVelocity = boolBuilder.Reset()
                                           .SetValue(hasShearVelocity)
                                           .SetReadOnly(isReadOnly)
                                           .BuildResult("MaterialClass._hasShearVelocity");

            _longitudinalVelocity = dblBuilder.Reset()
                                              .SetFixedResolution(SpeedResolution)
                                              .SetFullBoundary(MinimalSpeed, MaximalSpeed)
                                              .SetValue(longitudinalVelocity)
                                              .SetUnitType(UnitType.MeterPerSecond)
                                              .SetReadOnly(isReadOnly)
                                              .BuildResult("MaterialClass._longitudinalVelocity");

            // Without shear, the passed shear velocity is dropped and MinimalSpeed is stored, so
            // the value still lies inside its boundary. For example, hasShearVelocity false with
            // shearVelocity 0 stores 210.
            _shearVelocity = dblBuilder.Reset()
                                       .SetFixedResolution(SpeedResolution)
                                       .SetFullBoundary(MinimalSpeed, MaximalSpeed)
                                       .SetValue(hasShearVelocity ? shearVelocity : MinimalSpeed)
                                       .SetUnitType(UnitType.MeterPerSecond)
                                       .SetReadOnly(isReadOnly)
                                       .BuildResult("MaterialClass._shearVelocity");

            _density = dblBuilder.Reset()
                                 .SetFixedResolution(DensityResolution)
                                 .SetFullBoundary(MinimalDensity, MaximalDensity)
                                 .SetValue(density)
                                 .SetUnitType(UnitType.GramPerCubicCentimeter)
                                 .SetReadOnly(isReadOnly)
                                 .BuildResult("MaterialClass._density");

            _longitudinalWaveAttenuationCoefficient = dblBuilder.Reset()
                                                      .SetFixedResolution(AttenuationCoefficientResolution)
                                                      .SetFullBoundary(MinimalAttenuationCoefficient, MaximalAttenuationCoefficient)
                                                      .SetValue(longitudinalWaveAttenuationCoefficient)
                                                      .SetUnitType(UnitType.DecibelPerCentimeterPerMegahertz)
                                                      .SetReadOnly(isReadOnly)
                                                      .BuildResult("MaterialClass._longitudinalWaveAttenuationCoefficient");

            _shearWaveAttenuationCoefficient = dblBuilder.Reset()
                                                         .SetFixedResolution(AttenuationCoefficientResolution)
                                                         .SetFullBoundary(MinimalAttenuationCoefficient, MaximalAttenuationCoefficient)
                                                         .SetValue(shearWaveAttenuationCoefficient)
                                                         .SetUnitType(UnitType.DecibelPerCentimeterPerMegahertz)
                                                         .SetReadOnly(isReadOnly)
                                                         .BuildResult("MaterialClass._shearWaveAttenuationCoefficient");
        }

        #endregion

        #region Public Methods

        public void SetAllValues(string key, double density, double longitudinalVelocity, double? shearWaveVelocity,
                                 double longitudinalWaveAttenuationCoefficient, double? shearWaveAttenuationCoefficient)
        {
            // Values are set one by one, so observers are notified per field as each changes. Any
            // grouping of those notifications depends on the shared notification lock.
            _key.SetValue(key);            
            _longitudinalVelocity.SetValue(longitudinalVelocity);

            // A null shear velocity keeps the stored velocity and only clears the flag below. The
            // velocity is written before the flag, so an observer of the flag already reads the
            // new velocity.
            if (shearWaveVelocity.HasValue)
            {
                _shearVelocity.SetValue(shearWaveVelocity.Value);
            }

            _hasShearVelocity.SetValue(shearWaveVelocity.HasValue);
            _density.SetValue(density);
            _longitudinalWaveAttenuationCoefficient.SetValue(longitudinalWaveAttenuationCoefficient);  

            // A null coefficient keeps the stored shear attenuation; no flag is tied to it.
            if (shearWaveAttenuationCoefficient.HasValue)
            {
                _shearWaveAttenuationCoefficient.SetValue(shearWaveAttenuationCoefficient.Value);
            }
        }

        public void SetFromMaterial(IMaterialClass material)
        {
            string key = material.Key.Value;
            double density = material.Density.Value;
            double longitudinalVelocity = material.LongitudinalVelocity.Value;
            // When the source has no shear, both shear arguments are null, so this instance keeps
            // its own shear values and only its flag becomes false.
            double? shearWaveVelocity = material.HasShearVelocity.Value ? material.ShearWaveVelocity.Value : null;
            double longitudinalWaveAttenuationCoefficient = material.LongitudinalWaveAttenuationCoefficient.Value;
            double? shearWaveAttenuationCoefficient = material.HasShearVelocity.Value ? material.ShearWaveAttenuationCoefficient.Value : null;

            SetAllValues(key, density, longitudinalVelocity, shearWaveVelocity,
                         longitudinalWaveAttenuationCoefficient, shearWaveAttenuationCoefficient);
        }

        internal void SetReadOnly(bool isReadonly)
        {
            // All seven values are switched together, so none stays editable while the rest are
            // locked.
            _key.IsReadOnly = isReadonly;
            _hasShearVelocity.IsReadOnly = isReadonly;
            _longitudinalVelocity.IsReadOnly = isReadonly;
            _shearVelocity.IsReadOnly = isReadonly;
            _density.IsReadOnly = isReadonly;
            _longitudinalWaveAttenuationCoefficient.IsReadOnly = isReadonly;
            _shearWaveAttenuationCoefficient.IsReadOnly = isReadonly;
        }

        #endregion

        #region Equals & getHash

        protected bool Equals(MaterialClass other)
        {
            // The key comparison is exact and case-sensitive, while numbers pass if
            // AreApproximatelyEqual accepts them. &= evaluates every comparison, and a single
            // mismatch makes the result false.
            var areEquals = _key.Value.Equals(other._key.Value);
            areEquals &= Comparison.AreApproximatelyEqual(_longitudinalVelocity.Value, other._longitudinalVelocity.Value);
            areEquals &= _hasShearVelocity.Value == other._hasShearVelocity.Value;
            // The flags must already match, so this check is enough to skip the shear velocity for
            // both sides when neither has shear.
            if (_hasShearVelocity.Value)
            {
                areEquals &= Comparison.AreApproximatelyEqual(_shearVelocity.Value, other._shearVelocity.Value);
            }
            areEquals &= Comparison.AreApproximatelyEqual(_density.Value, other._density.Value);
            areEquals &= Comparison.AreApproximatelyEqual(_longitudinalWaveAttenuationCoefficient.Value, other.LongitudinalWaveAttenuationCoefficient.Value);
            if (_hasShearVelocity.Value)
            {
                areEquals &= Comparison.AreApproximatelyEqual(_shearWaveAttenuationCoefficient.Value, other.ShearWaveAttenuationCoefficient.Value);
            }

            return areEquals;
        }

        public bool Equals(IMaterialClass other)
        {
            // Any IMaterialClass that is not a MaterialClass, including null, compares unequal.
            var otherCasted = other as MaterialClass;
            if (otherCasted == null)
            {
                return false;
            }
            return Equals(otherCasted);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Exact runtime types must match, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((MaterialClass)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Fields are combined with multiply-by-397 and XOR, and unchecked lets the
                // multiplication wrap on overflow. The shear terms are added only when the flag is
                // set, matching the fields that Equals compares.
                var hashCode = _key.Value.GetHashCode();
                hashCode = (hashCode * 397) ^ _longitudinalVelocity.Value.GetHashCode();
                if (_hasShearVelocity.Value)
                {
                    hashCode = (hashCode * 397) ^ _shearVelocity.Value.GetHashCode();
                }
                hashCode = (hashCode * 397) ^ _hasShearVelocity.Value.GetHashCode();
                hashCode = (hashCode * 397) ^ _density.Value.GetHashCode();
                hashCode = (hashCode * 397) ^ _longitudinalWaveAttenuationCoefficient.Value.GetHashCode();
                if (_hasShearVelocity.Value)
                {
                    hashCode = (hashCode * 397) ^ _shearWaveAttenuationCoefficient.Value.GetHashCode();
                }
                return hashCode;
            }
        }

        public static bool operator ==(MaterialClass left, MaterialClass right)
        {
            // The static object.Equals returns true when both sides are null and false when only
            // one is null. Otherwise it calls left.Equals(object) above.
            return Equals(left, right);
        }

        public static bool operator !=(MaterialClass left, MaterialClass right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}
