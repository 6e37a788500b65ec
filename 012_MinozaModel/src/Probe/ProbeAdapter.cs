/*
 * Each key part is an observable value whose callback builds a new ProbeKey with only that part
 * replaced and the other six copied from the current key. UpdateProbeKey then ignores an equal
 * key; otherwise it stores the key, re-runs the validator into the read-only IsProbeKeyValid flag
 * and raises ProbeKeyChanged, in that order. The element type, integrated wedge and orientation
 * properties are built lazily, reading virtual hooks that derived adapters override. Wedge,
 * transducer, solids and build members return null or throw here. Equality and hashing depend only
 * on the runtime type and the key.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display;

namespace Minoza.Model.Probe
{
    /// <summary>
    /// Base of the model's probes and wedges: it holds the probe key and presents its serie, model
    /// and user-defined identifier as properties; an edit of one of them makes a new key, checked
    /// by the key validator. The derived adapters hold the business builders and present the
    /// transducers and wedges.
    /// </summary>
    internal abstract class ProbeAdapter : IProbeData
    {
        /// <summary>
        /// May be null; a null validator accepts every key.
        /// </summary>
        private readonly Predicate<ProbeKey> _validateProbeKey;
        private readonly ObservableValue<string> _serieValue;
        private readonly ObservableValue<string> _modelValue;
        private readonly ObservableValue<string> _userDefinedIdentifierValue;
        /// <summary>
        /// Read-only for users; only UpdateProbeKey rewrites it after a key change.
        /// </summary>
        private readonly ObservableValue<bool> _isProbeKeyValidValue;
        private readonly Lazy<ChoiceProperty<ProbeElementType>> _elementType;
        private readonly Lazy<ValueProperty<bool>> _isIntegratedWedge;
        private readonly Lazy<ChoiceProperty<TransducerOrientation>> _multiElementTransducerOrientation;
        /// <summary>
        /// Replaced by a new key on every part edit, never modified in place.
        /// </summary>
        private ProbeKey _probeKey;
        /// <summary>
        /// Backing store for the base orientation getter and setter; it starts at the enum's
        /// default value.
        /// </summary>
        private TransducerOrientation _transducerOrientation;

        protected ProbeAdapter(ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey)
        {
            _probeKey = probeKey;
            IsReadOnly = isReadOnly;
            _validateProbeKey = validateProbeKey;

            // The old value is ignored: each setter rebuilds the key from the current _probeKey,
            // so edits to different parts accumulate.
            _serieValue = CreateKeyPartValue(probeKey.Serie, (newValue, oldValue) => SetSerie(newValue), "Serie");
            _modelValue = CreateKeyPartValue(probeKey.Model, (newValue, oldValue) => SetModel(newValue), "Model");
            _userDefinedIdentifierValue = CreateKeyPartValue(probeKey.UserDefinedIdentifier,
                (newValue, oldValue) => SetUserDefinedIdentifier(newValue), "UserDefinedIdentifier");
            Serie = new ValueProperty<string>(_serieValue);
            Model = new ValueProperty<string>(_modelValue);
            UserDefinedIdentifier = new ValueProperty<string>(_userDefinedIdentifierValue);

            // Evaluated here once for the initial key; after that only UpdateProbeKey refreshes
            // it.
            _isProbeKeyValidValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(ValidateProbeKey(probeKey))
                .SetReadOnly(true)
                .BuildResult("IsProbeKeyValid");
            IsProbeKeyValid = new ValueProperty<bool>(_isProbeKeyValidValue);

            // Built on first use: they read the derived adapter's builders, which do not exist yet
            // while this constructor runs.
            _elementType = new Lazy<ChoiceProperty<ProbeElementType>>(CreateElementType);
            _isIntegratedWedge = new Lazy<ValueProperty<bool>>(CreateIsIntegratedWedge);
            _multiElementTransducerOrientation = new Lazy<ChoiceProperty<TransducerOrientation>>(CreateMultiElementTransducerOrientation);
        }

        #region IProbeData

        public bool IsReadOnly { get; }

        public ProbeKey ProbeKey => _probeKey;

        /// <summary>
        /// A default user-defined identifier is left out: serie "A" and model "B" read "A B", and
        /// with identifier "X" they read "A B (X)".
        /// </summary>
        public string LongName => ProbeKey.IsDefaultUserDefinedIdentifier()
            ? $"{ProbeKey.Serie} {ProbeKey.Model}"
            : $"{ProbeKey.Serie} {ProbeKey.Model} ({ProbeKey.UserDefinedIdentifier})";

        public string ShortName => ProbeKey.Model;

        public IChoiceProperty<ProbeElementType> ElementType => _elementType.Value;

        public IValueProperty<bool> IsIntegratedWedge => _isIntegratedWedge.Value;

        /// <summary>
        /// These members return null here; a derived adapter that has the part overrides them.
        /// </summary>
        public virtual ISingleElementWedge SingleElementWedge => null;

        public virtual IMultiElementWedge MultiElementWedge => null;

        public virtual IMultiElementDualWedge MultiElementDualWedge => null;

        public virtual ISingleElementTransducer SingleElementPulser => null;

        public virtual ISingleElementTransducer SingleElementReceiver => null;

        public virtual IMultiElementTransducer MultiElementTransducer => null;

        public virtual IMultiElementTransducer MultiElementReceiver => null;

        public IChoiceProperty<TransducerOrientation> MultiElementTransducerOrientation => _multiElementTransducerOrientation.Value;

        public IValueProperty<string> Serie { get; }

        public IValueProperty<string> Model { get; }

        public IValueProperty<string> UserDefinedIdentifier { get; }

        public IValueProperty<bool> IsProbeKeyValid { get; }

        public virtual event ProbeChanged Changed;

        /// <summary>
        /// Raised only by UpdateProbeKey, after both the key and the validity flag are updated, so
        /// handlers read the new state.
        /// </summary>
        public event Action ProbeKeyChanged;

        public virtual IProbeSolids ProbeSolids => null;

        public virtual IElementCreationParameters ElementCreationParameters => null;

        public bool IsDefaultSerie()
        {
            return ProbeKey.IsDefaultSerie();
        }

        /// <summary>
        /// Checks the user-defined identifier of the key.
        /// </summary>
        public bool IsDefaultSerialNumber()
        {
            return ProbeKey.IsDefaultUserDefinedIdentifier();
        }

        public bool IsDefaultModel()
        {
            return ProbeKey.IsDefaultModel();
        }

        public string GetDefaultSerie()
        {
            return ProbeConstants.DefaultSerie;
        }

        /// <summary>
        /// Does nothing here.
        /// </summary>
        public virtual void UpdateUnitSystem(UnitSystem unitSystem)
        {
        }

        #endregion IProbeData

        #region Business probe

        /// <summary>
        /// Refills the builder from a business probe; only conventional adapters hold a
        /// conventional builder.
        /// </summary>
        internal virtual void UpdateBuilderFromBusiness(IConventionalProbe probe)
        {
        }

        internal virtual ConventionalProbe BuildConventionalProbe()
        {
            // Throws for every adapter that does not override it, naming the runtime type in the
            // message.
            throw new InvalidOperationException($"{GetType().Name} does not build a conventional probe.");
        }

        internal virtual PhasedArrayProbe BuildPhasedArrayProbe()
        {
            throw new InvalidOperationException($"{GetType().Name} does not build a phased array probe.");
        }

        /// <summary>
        /// A copy of this adapter with its current values; validateProbeKey checks the copy's key
        /// edits.
        /// </summary>
        internal abstract ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly);

        /// <summary>
        /// As the other overload, the copy building its conventional equipment with
        /// equipmentBuilderFactory.
        /// </summary>
        internal abstract ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey,
            IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability);

        #endregion Business probe

        #region Overridables

        protected virtual bool GetIsIntegratedWedge()
        {
            return false;
        }

        protected virtual bool IsMultiElementTransducerOrientationReadOnly()
        {
            // Orientation is read-only by default; CreateMultiElementTransducerOrientation also
            // makes it read-only whenever the adapter is.
            return true;
        }

        protected virtual TransducerOrientation GetTransducerOrientation()
        {
            return _transducerOrientation;
        }

        protected virtual void SetTransducerOrientation(TransducerOrientation transducerOrientation)
        {
            _transducerOrientation = transducerOrientation;
        }

        protected virtual void SetSerie(string serie)
        {
            // Only the serie changes; the key type, model, identifier, integrated wedge serie and
            // model, and configuration type are copied.
            UpdateProbeKey(new ProbeKey(_probeKey.ProbeKeyType, serie, _probeKey.Model, _probeKey.UserDefinedIdentifier,
                _probeKey.IntegratedWedgeSerie, _probeKey.IntegratedWedgeModel, _probeKey.ProbeConfigurationType));
        }

        protected virtual void SetModel(string model)
        {
            UpdateProbeKey(new ProbeKey(_probeKey.ProbeKeyType, _probeKey.Serie, model, _probeKey.UserDefinedIdentifier,
                _probeKey.IntegratedWedgeSerie, _probeKey.IntegratedWedgeModel, _probeKey.ProbeConfigurationType));
        }

        protected virtual void SetUserDefinedIdentifier(string userDefinedIdentifier)
        {
            UpdateProbeKey(new ProbeKey(_probeKey.ProbeKeyType, _probeKey.Serie, _probeKey.Model, userDefinedIdentifier,
                _probeKey.IntegratedWedgeSerie, _probeKey.IntegratedWedgeModel, _probeKey.ProbeConfigurationType));
        }

        protected void RaiseChanged(bool shapeChanged)
        {
            Changed?.Invoke(shapeChanged);
        }

        #endregion Overridables

        #region Equatable members

        /// <summary>
        /// Adapters of the same type with the same key are equal; the derived adapters also compare
        /// their built probes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            // The exact runtime type is required, so adapters of different types never compare
            // equal, even with the same key.
            if (obj == null || obj.GetType() != GetType())
                return false;
            return ProbeKey == ((ProbeAdapter)obj).ProbeKey;
        }

        public override int GetHashCode()
        {
            // Consistent with Equals: equal adapters share a key and so a hash; adapters of
            // different types with the same key share a hash but stay unequal.
            return ProbeKey.GetHashCode();
        }

        #endregion Equatable members

        #region Private methods

        private ObservableValue<string> CreateKeyPartValue(string value, Action<string, string> callback, string debugName)
        {
            // Every key part takes the adapter's read-only flag, which is fixed at construction.
            return ValueBuilderPool.Instance.GetObservableValueBuilderInstance<string>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(value)
                .SetCallback(callback)
                .SetReadOnly(IsReadOnly)
                .BuildResult(debugName);
        }

        private bool ValidateProbeKey(ProbeKey probeKey)
        {
            return _validateProbeKey?.Invoke(probeKey) ?? true;
        }

        private void UpdateProbeKey(ProbeKey probeKey)
        {
            // An equal key causes no validation and no event, so setting a part to its current
            // value changes nothing.
            if (probeKey == _probeKey)
                return;
            _probeKey = probeKey;
            _isProbeKeyValidValue.SetValue(ValidateProbeKey(probeKey));
            ProbeKeyChanged?.Invoke();
        }

        private ChoiceProperty<ProbeElementType> CreateElementType()
        {
            // Single and dual element keys give SingleElement and every other configuration type
            // gives MultiElements, matching IsConventional; the setters always copy the
            // configuration type, so the value read at first access stays valid.
            var elementType = ProbeKey.ProbeConfigurationType == ProbeConfigurationType.SingleElement
                              || ProbeKey.ProbeConfigurationType == ProbeConfigurationType.DualElement
                ? ProbeElementType.SingleElement
                : ProbeElementType.MultiElements;
            var choiceValue = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<ProbeElementType>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal((ProbeElementType[])Enum.GetValues(typeof(ProbeElementType)))
                .SetValue(elementType)
                .SetReadOnly(true)
                .BuildResult("ElementType");
            return new ChoiceProperty<ProbeElementType>(choiceValue, null, nameof(ElementType));
        }

        private ValueProperty<bool> CreateIsIntegratedWedge()
        {
            // Reads through the virtual hook, so the derived adapter's answer is used.
            var isIntegratedWedge = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>(DiagnosticSingleton.HandlePropertyLogging)
                .SetValue(GetIsIntegratedWedge, true)
                .BuildResult("IsIntegratedWedge");
            return new ValueProperty<bool>(isIntegratedWedge);
        }

        private ChoiceProperty<TransducerOrientation> CreateMultiElementTransducerOrientation()
        {
            // Both the getter and setter go through virtual hooks, and read-only is a delegate
            // that is re-evaluated instead of being fixed at build time.
            var orientation = ValueBuilderPool.Instance.GetChoiceValueBuilderInstance<TransducerOrientation>(DiagnosticSingleton.HandlePropertyLogging)
                .SetAvailableItemsLocal((TransducerOrientation[])Enum.GetValues(typeof(TransducerOrientation)))
                .SetValue(GetTransducerOrientation, SetTransducerOrientation)
                .SetReadOnly(() => IsReadOnly || IsMultiElementTransducerOrientationReadOnly())
                .BuildResult("MultiElementTransducerOrientation");
            return new ChoiceProperty<TransducerOrientation>(orientation, null, nameof(MultiElementTransducerOrientation));
        }

        #endregion Private methods
    }
}
