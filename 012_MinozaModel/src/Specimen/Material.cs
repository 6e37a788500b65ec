/*
 * Wraps a business material class in presentation properties for one specimen material: key, name,
 * shear flag, two velocities, density and two attenuation coefficients. Each property comes from a
 * pooled builder, is bound to one of the class's observable values, and is recorded for disposal.
 * The name is the exception: it is kept in a local observable value. A change to any of the six
 * watched class values raises MaterialChanged, except while SetMaterial is copying values in;
 * SetMaterial then raises the event once if its flag asks for it. Dispose undoes the six
 * subscriptions and disposes every built value and property.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Tool;

namespace Minoza.Model.Specimen
{
    /// <summary>
    /// A material of the specimen: its acoustic velocities, density and attenuations, over a
    /// business material class. A material of the catalog is read-only; the current material of
    /// the specimen is edited, and tells MaterialChanged.
    /// </summary>
    internal sealed class Material : IMaterial, IDisposable
    {
        /// <summary>
        /// Source of every value except the name. SetMaterial writes into this instance instead of
        /// replacing it, so the properties built over it in the constructor stay bound.
        /// </summary>
        private readonly IMaterialClass _materialClass;
        /// <summary>
        /// The name is not watched, so renaming through Name alone never raises MaterialChanged.
        /// </summary>
        private readonly ObservableValue<string> _nameValue;
        private readonly List<IDisposable> _disposables = new List<IDisposable>();
        /// <summary>
        /// True only inside SetMaterial's try block, so copying six values does not raise
        /// MaterialChanged up to six times.
        /// </summary>
        private bool _isSettingMaterial;

        /// <summary>
        /// A material of the catalog, read-only.
        /// </summary>
        public Material(BusinessCore.Specimen.Material material, string name)
            : this(new MaterialClass(material.Key, material.Density, material.LongitudinalWaveVelocity, material.ShearWaveVelocity,
                material.HasShearVelocity, material.LongitudinalWaveAttenuationCoefficient, material.ShearWaveAttenuationCoefficient,
                NotificationLockProvider.Instance.PropertyChangedLock, true), name)
        {
        }

        /// <summary>
        /// A material over the business material class: its edits are the class's.
        /// </summary>
        public Material(IMaterialClass materialClass, string name)
        {
            _materialClass = materialClass ?? throw new ArgumentNullException(nameof(materialClass));

            _nameValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(name)
                .BuildResult("Material_Name");
            _disposables.Add(_nameValue);

            // Key is exposed but not subscribed below, so a key change alone raises no
            // MaterialChanged.
            Key = CreateValueProperty(_materialClass.Key, "Key");
            Name = CreateValueProperty(_nameValue, "Name");
            HasShearVelocity = CreateValueProperty(_materialClass.HasShearVelocity, "HasShearVelocity");
            LongitudinalWaveVelocityInternal = CreateVelocityProperty(_materialClass.LongitudinalVelocity, "LongitudinalWaveVelocity");
            ShearWaveVelocityInternal = CreateVelocityProperty(_materialClass.ShearWaveVelocity, "ShearWaveVelocity");
            // Density steps by 0.01, 0.1 or 1 and shows 2 decimals. Both attenuation coefficients
            // step by 0.001, 0.01 or 0.1 and show 3 decimals.
            DensityInternal = CreateNumericProperty(_materialClass.Density, new[] { 0.01, 0.1, 1.0 }, 2, "Density");
            LongitudinalWaveAttenuationCoefficientInternal = CreateNumericProperty(_materialClass.LongitudinalWaveAttenuationCoefficient,
                new[] { 0.001, 0.01, 0.1 }, 3, "LongitudinalWaveAttenuationCoefficient");
            ShearWaveAttenuationCoefficientInternal = CreateNumericProperty(_materialClass.ShearWaveAttenuationCoefficient,
                new[] { 0.001, 0.01, 0.1 }, 3, "ShearWaveAttenuationCoefficient");

            // These six subscriptions must match the six removals in Dispose exactly, or this
            // material keeps receiving events from the class after disposal.
            _materialClass.LongitudinalVelocity.ValueChanged += OnMaterialValueChanged;
            _materialClass.ShearWaveVelocity.ValueChanged += OnMaterialValueChanged;
            _materialClass.HasShearVelocity.ValueChanged += OnMaterialValueChanged;
            _materialClass.Density.ValueChanged += OnMaterialValueChanged;
            _materialClass.LongitudinalWaveAttenuationCoefficient.ValueChanged += OnMaterialValueChanged;
            _materialClass.ShearWaveAttenuationCoefficient.ValueChanged += OnMaterialValueChanged;
        }

        /// <summary>
        /// A value of the material was edited.
        /// </summary>
        public event Action MaterialChanged;

        public IValueProperty<string> Key { get; }

        public IValueProperty<string> Name { get; }

        public IValueProperty<bool> HasShearVelocity { get; }

        public INumericProperty<double> LongitudinalWaveVelocity => LongitudinalWaveVelocityInternal;

        public INumericProperty<double> ShearWaveVelocity => ShearWaveVelocityInternal;

        public INumericProperty<double> Density => DensityInternal;

        public INumericProperty<double> LongitudinalWaveAttenuationCoefficient => LongitudinalWaveAttenuationCoefficientInternal;

        public INumericProperty<double> ShearWaveAttenuationCoefficient => ShearWaveAttenuationCoefficientInternal;

        internal NumericProperty<double> LongitudinalWaveVelocityInternal { get; }

        internal NumericProperty<double> ShearWaveVelocityInternal { get; }

        internal NumericProperty<double> DensityInternal { get; }

        internal NumericProperty<double> LongitudinalWaveAttenuationCoefficientInternal { get; }

        internal NumericProperty<double> ShearWaveAttenuationCoefficientInternal { get; }

        /// <summary>
        /// Takes the values and the name of another material; raiseMaterialChanged tells whether
        /// the listeners hear of it.
        /// </summary>
        public void SetMaterial(Material material, bool raiseMaterialChanged)
        {
            if (material == null) throw new ArgumentNullException(nameof(material));
            // The other material's class and its current name are handed on. This material keeps
            // its own class and takes the values through SetFromMaterial.
            SetMaterial(material._materialClass, raiseMaterialChanged, material.Name.Value);
        }

        /// <summary>
        /// Takes the values of a business material class, under the given name.
        /// </summary>
        public void SetMaterial(IMaterialClass materialClass, bool raiseMaterialChanged, string name)
        {
            if (materialClass == null) throw new ArgumentNullException(nameof(materialClass));

            // The flag is raised before any write. The finally block clears it even when
            // SetFromMaterial throws; without that, later edits would never raise MaterialChanged.
            // If a write throws, no event is raised at all.
            _isSettingMaterial = true;
            try
            {
                _materialClass.SetFromMaterial(materialClass);
                _nameValue.SetValue(name);
            }
            finally
            {
                _isSettingMaterial = false;
            }

            // Raised only after the flag is cleared, so handlers that edit this material are heard
            // again.
            if (raiseMaterialChanged)
                MaterialChanged?.Invoke();
        }

        public bool Equals(IMaterial other)
        {
            if (other is null)
                return false;
            if (ReferenceEquals(this, other))
                return true;
            // The name is not compared, so a renamed copy with the same key and values is equal.
            // Key uses string equality. The doubles use Equals, so two NaN values count as equal.
            return Key.Value == other.Key.Value
                   && HasShearVelocity.Value == other.HasShearVelocity.Value
                   && LongitudinalWaveVelocity.Value.Equals(other.LongitudinalWaveVelocity.Value)
                   && ShearWaveVelocity.Value.Equals(other.ShearWaveVelocity.Value)
                   && Density.Value.Equals(other.Density.Value)
                   && LongitudinalWaveAttenuationCoefficient.Value.Equals(other.LongitudinalWaveAttenuationCoefficient.Value)
                   && ShearWaveAttenuationCoefficient.Value.Equals(other.ShearWaveAttenuationCoefficient.Value);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IMaterial);
        }

        public override int GetHashCode()
        {
            // The hash depends only on the key, which keeps it consistent with Equals because
            // equal materials share a key. A null key hashes to 0.
            return Key.Value?.GetHashCode() ?? 0;
        }

        public void Dispose()
        {
            _materialClass.LongitudinalVelocity.ValueChanged -= OnMaterialValueChanged;
            _materialClass.ShearWaveVelocity.ValueChanged -= OnMaterialValueChanged;
            _materialClass.HasShearVelocity.ValueChanged -= OnMaterialValueChanged;
            _materialClass.Density.ValueChanged -= OnMaterialValueChanged;
            _materialClass.LongitudinalWaveAttenuationCoefficient.ValueChanged -= OnMaterialValueChanged;
            _materialClass.ShearWaveAttenuationCoefficient.ValueChanged -= OnMaterialValueChanged;

            // Disposal follows creation order: the name value first, then the properties. Clearing
            // the list makes a second Dispose dispose nothing again.
            foreach (var disposable in _disposables)
                disposable.Dispose();
            _disposables.Clear();
        }

        private void OnMaterialValueChanged(object sender, EventArgs e)
        {
            // Ignores the per-value notifications that SetMaterial's own writes cause; SetMaterial
            // decides once, through its flag, whether listeners hear of the copy.
            if (!_isSettingMaterial)
                MaterialChanged?.Invoke();
        }

        /// <summary>
        /// Binds a property straight to the source value and registers it, so disposing this
        /// material disposes the property too.
        /// </summary>
        private ValueProperty<T> CreateValueProperty<T>(IObservableValue<T> value, string name)
        {
            var property = PropertyBuilderPool.Instance.GetValuePropertyBuilderInstance<T>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(value)
                .BuildResult($"Material_{name}");
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// Velocities are shown in the velocity unit of the unit system.
        /// </summary>
        private NumericProperty<double> CreateVelocityProperty(IBoundedValue<double> value, string name)
        {
            // The unit comes from the unit system's velocity choice at the time of construction.
            // Velocities are whole numbers, stepping by 1, 10 or 100.
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(value)
                .SetUnit(Units.Instance.VelocityUnitType.ChoiceValue)
                .SetIncrementPreDefined(new[] { 1.0, 10.0, 100.0 })
                .SetDecimalDigits(0)
                .BuildResult($"Material_{name}");
            _disposables.Add(property);
            return property;
        }

        /// <summary>
        /// The diagnostic name is built from the given name, for example "Material_Density". No
        /// unit is set, unlike the velocities.
        /// </summary>
        private NumericProperty<double> CreateNumericProperty(IBoundedValue<double> value, IEnumerable<double> increments, int decimalDigits, string name)
        {
            var property = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging)
                .SetSourceValue(value)
                .SetIncrementPreDefined(increments)
                .SetDecimalDigits(decimalDigits)
                .BuildResult($"Material_{name}");
            _disposables.Add(property);
            return property;
        }
    }
}
