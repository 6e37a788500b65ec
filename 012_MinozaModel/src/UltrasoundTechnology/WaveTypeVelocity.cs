/*
 * Holds the model properties for the velocity of one wave type: the source material velocity from
 * the specimen's part, the total velocity, its offset from the material velocity, a
 * custom-velocity flag, and local reception and transmission flags. When a business velocity is
 * given, its TotalVelocity, Offset and IsCustomVelocity back the properties. When it is not, local
 * values are built: a total velocity copied from the material velocity, an offset computed as
 * total minus material velocity, and a custom flag that is true when that offset is not
 * approximately zero. The specimen and its part type are watched so that the source material
 * velocity is remapped when either changes. Dispose unsubscribes, disposes the properties, then
 * disposes the locally built values and removes their handlers.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Diagnostic;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Units = Minoza.Model.Tool.Units;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class WaveTypeVelocity : IWaveTypeVelocity
    {
        private IObservableValue<ISpecimen> _specimen;
        /// <summary>
        /// Remembers whose PartType carries the handler so it can be removed after _specimen.Value
        /// has already moved to another specimen.
        /// </summary>
        private ISpecimen _lastRegisteredSpecimen;

        /// <summary>
        /// Owns only the values this class builds itself, never those taken from the business
        /// velocity.
        /// </summary>
        private readonly DisposableComposite _disposables = new DisposableComposite();
        /// <summary>
        /// Each action removes a handler attached to a value this class does not own.
        /// </summary>
        private readonly List<Action> _unregisterActions = new List<Action>();

        private readonly NumericProperty<double> _sourceMaterialVelocity;
        private readonly ValueProperty<bool> _isCustomVelocity;
        private readonly NumericProperty<double> _offset;
        private readonly NumericProperty<double> _totalVelocity;
        private readonly SimpleValueProperty<bool> _isTransmission;
        private readonly SimpleValueProperty<bool> _isReception;
        /// <summary>
        /// Computed on read; it is also what makes the total velocity property read-only.
        /// </summary>
        private readonly ObservableValue<bool> _totalVelocityReadOnly;
        /// <summary>
        /// May be null, as when built for the total focusing method; the read-only check tolerates
        /// that through ?..
        /// </summary>
        private readonly IChoiceValue<FormationType> _beamFormationType;

        public IValueProperty<bool> IsTransmission => _isTransmission;

        public IValueProperty<bool> IsReception => _isReception;
        public IValueProperty<bool> IsCustomVelocity => _isCustomVelocity;
        public INumericProperty<double> SourceMaterialVelocity => _sourceMaterialVelocity;
        public INumericProperty<double> Offset => _offset;

        public INumericProperty<double> TotalVelocity => _totalVelocity;

        public WaveType WaveType { get; }

        /// <summary>
        /// velocity, aScanSynchronizationOrNull and beamFormationType may all be null; specimen and
        /// its current value must not be, because RegisterSpecimen reads both.
        /// </summary>
        public WaveTypeVelocity(WaveType waveType,
            Minoza.BusinessCore.Specimen.IVelocity velocity,
            IObservableValue<ISpecimen> specimen,
            IObservableValue<SynchronizationSource> aScanSynchronizationOrNull,
            IChoiceValue<FormationType> beamFormationType,
            bool isReception = true,
            bool isTransmission = true)
        {
            WaveType = waveType;
            _specimen = specimen;
            _beamFormationType = beamFormationType;

            var builder = PropertyBuilderPool.Instance;
            var logAction = (Action<string>)DiagnosticSingleton.HandlePropertyLogging;
            // Fetched early but used last, after Reset, to build IsCustomVelocity.
            var valueBuilder = builder.GetValuePropertyBuilderInstance<bool>(logAction);

            _isReception = CreateIsReceptionProperty(isReception);

            _isTransmission = CreateIsTransmissionProperty(isTransmission);

            var numericBuilder = builder.GetNumericPropertyBuilderInstance<double>(logAction);
            _sourceMaterialVelocity = numericBuilder
                .SetSourceValue(GetSourceMaterialVelocity())
                .BuildResult(nameof(SourceMaterialVelocity));

            // Step dividers and resolution per velocity unit: metres per second uses 1.0 with one
            // decimal, inches per microsecond 0.01 with four decimals.
            var minVelocityStepDividers = new List<double> { 0.1, 1.0, 10.0, 100.0 };
            var minOffsetStep = new List<double> { 0.0001, 0.001, 0.01, 0.1 };

            // The material velocity is read here a second time, so this total velocity shares none
            // of its state with _sourceMaterialVelocity.
            var totalVelocity = velocity?.TotalVelocity
                ?? CreateTotalVelocityBoundedValue(GetSourceMaterialVelocity());

            // True in analysis state, when synchronization is null or not main bang, or for total
            // focusing method formation; for example, null synchronization gives null != true,
            // which is read-only.
            _totalVelocityReadOnly = new ObservableValueBuilder<bool>()
                .SetReadOnly(true)
                .SetValue(() => StateMachineAccessor.Instance.IsInAnalysisState.Value
                    || aScanSynchronizationOrNull?.Value.IsMainBang != true
                    || _beamFormationType?.Value == FormationType.TotalFocusingMethod)
                .BuildResult();

            // Reset is required because the same pooled builder just built the source material
            // velocity.
            _totalVelocity = numericBuilder
                .Reset()
                .SetSourceValue(totalVelocity)
                .SetUnit(Minoza.Model.Tool.Units.Instance.VelocityUnitType.ChoiceValue)
                .AddUnitParameters(UnitType.MeterPerSecond, minVelocityStepDividers, 1.0, 1)
                .AddUnitParameters(UnitType.InchPerMicrosecond, minOffsetStep, 0.01, 4)
                .SetExternalReadOnly(_totalVelocityReadOnly)
                .BuildResult(nameof(TotalVelocity));
            _totalVelocity.UpdateDebugInformation(GetType().FullName, ".ctor");

            var offset = velocity?.Offset
                ?? CreateOffsetBoundedValue(totalVelocity, _sourceMaterialVelocity);

            _offset = numericBuilder
                .Reset()
                .SetSourceValue(offset)
                .SetUnit(UnitType.MillimeterPerMicrosecond)
                .AddUnitParameters(UnitType.MillimeterPerMicrosecond, new[] { 1.0 }, 1.0, 0)
                .BuildResult($"{nameof(Offset)}_Property");

            var isCustomVelocity = velocity?.IsCustomVelocity
                ?? CreateIsCustomVelocityObservableValue(offset);

            _isCustomVelocity = valueBuilder
                .Reset()
                .SetSourceValue(isCustomVelocity)
                .BuildResult(nameof(IsCustomVelocity));

            // Subscribes last, once every property exists for the specimen and part type handlers
            // to update.
            RegisterSpecimen();
        }

        private static SimpleValueProperty<bool> CreateIsReceptionProperty(bool initialValue)
        {
            // The captured local is the only storage for the flag, so each property instance keeps
            // its own value.
            var isReceptionValue = initialValue;
            return new SimpleValueProperty<bool>(() => isReceptionValue, value => isReceptionValue = value, () => true);
        }

        private static SimpleValueProperty<bool> CreateIsTransmissionProperty(bool initialValue)
        {
            var isTransmission = initialValue;
            return new SimpleValueProperty<bool>(() => isTransmission, value => isTransmission = value, () => true);
        }

        public void Dispose()
        {
            // UnregisterSpecimen reads _specimen, so it runs before the field is cleared at the
            // end.
            UnregisterSpecimen();
            _isCustomVelocity?.Dispose();
            _sourceMaterialVelocity?.Dispose();
            _offset?.Dispose();
            _totalVelocity?.Dispose();
            _totalVelocityReadOnly?.Dispose();

            // Local values are disposed before their handlers are removed from the external
            // offset, total velocity and material velocity.
            _disposables.Dispose();
            foreach (var action in _unregisterActions)
            {
                action();
            }

            _specimen = null;
        }

        #region Register Observed Values

        private void RegisterSpecimen()
        {
            _specimen.ValueChanged += OnSpecimenChanged;

            RegisterPartType();
        }

        private void UnregisterSpecimen()
        {
            UnregisterPartType();

            _specimen.ValueChanged -= OnSpecimenChanged;
        }

        private void OnSpecimenChanged(object sender, EventArgs eventArgs)
        {
            // Moves the part type subscription from the old specimen to the new one, then remaps
            // the material velocity.
            UnregisterPartType();
            RegisterPartType();
            UpdateSourceMapping();
        }

        private void RegisterPartType()
        {
            // Throws NullReferenceException if the specimen value is null.
            _lastRegisteredSpecimen = _specimen.Value;
            _lastRegisteredSpecimen.PartType.ValueChanged += OnPartTypeChanged;
        }

        private void UnregisterPartType()
        {
            _lastRegisteredSpecimen.PartType.ValueChanged -= OnPartTypeChanged;
            _lastRegisteredSpecimen = null;
        }

        private void OnPartTypeChanged(object sender, EventArgs eventArgs)
        {
            UpdateSourceMapping();
        }

        #endregion

        private void UpdateSourceMapping()
        {
            // Replacing the bounded value retargets the existing property, so holders of
            // SourceMaterialVelocity keep a valid reference.
            _sourceMaterialVelocity.BoundedValue = GetSourceMaterialVelocity();
        }

        private static IPart GetPart(ISpecimen specimen)
        {
            return specimen.GetPart();
        }

        /// <summary>
        /// Any wave type other than Longitudinal maps to the shear wave velocity.
        /// </summary>
        private IBoundedValue<double> GetSourceMaterialVelocity()
        {
            var materialClass = GetPart(_specimen.Value).MaterialClass;
            return WaveType == WaveType.Longitudinal
                ? materialClass.LongitudinalVelocity
                : materialClass.ShearWaveVelocity;
        }

        /// <summary>
        /// Copies bounds, resolution, unit and the current value once; later changes to the
        /// material velocity are not followed.
        /// </summary>
        private BoundedValue<double> CreateTotalVelocityBoundedValue(IBoundedValue<double> velocity)
        {
            var totalVelocityBoundedValue = ValueBuilderPool.Instance.GetBoundedValueBuilderInstance<double>()
                .Reset()
                .SetFullBoundary(velocity.Minimum, velocity.Maximum)
                .SetFixedResolution(velocity.Resolution)
                .SetValue(velocity.Value)
                .SetUnitType(velocity.Unit)
                .BuildResult(nameof(TotalVelocity));
            _disposables.Add(totalVelocityBoundedValue);

            return totalVelocityBoundedValue;
        }

        private ObservableValue<bool> CreateIsCustomVelocityObservableValue(IObservableValue<double> offset)
        {
            var isCustomObservableValue = ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>()
                .Reset()
                .SetValue(() => !Comparison.AreApproximatelyEqual(offset.Value, 0.0))
                .SetReadOnly(true)
                .BuildResult(nameof(IsCustomVelocity));

            // Kept as a local function so the registered unregister action removes this same
            // handler.
            void onOffsetValueChanged(object _, EventArgs __) => isCustomObservableValue.NotifyValuePropertyChanged();
            offset.ValueChanged += onOffsetValueChanged;
            void unregisterAction() => offset.ValueChanged -= onOffsetValueChanged;
            _unregisterActions.Add(unregisterAction);

            _disposables.Add(isCustomObservableValue);

            return isCustomObservableValue;
        }

        private BoundedValue<double> CreateOffsetBoundedValue(
            IObservableValue<double> totalVelocity,
            NumericProperty<double> materialVelocity)
        {
            // The value is recomputed on each read with no bounds or resolution limits, so it can
            // be negative when the total velocity is below the material velocity.
            var offsetBoundedValue = new BoundedValue<double>(
                new UnlimitedBoundary<double>(),
                new UnlimitedResolution<double>(),
                new DelegatedValueAccessor<double>(() => totalVelocity.Value - materialVelocity.BoundedValue.Value),
                new LocalValueAccessor<bool>(true),
                UnitType.MillimeterPerMicrosecond,
                new DebugInformation(0, nameof(Offset)) { OwnerName = nameof(WaveTypeVelocity) });

            void onValueChanged(object _, EventArgs __) => offsetBoundedValue.NotifyValuePropertyChanged();
            // Either source changing raises the offset's notification; the material side listens
            // to PropertyChanged, which also fires when UpdateSourceMapping replaces its bounded
            // value.
            totalVelocity.ValueChanged += onValueChanged;
            materialVelocity.PropertyChanged += onValueChanged;
            void unregisterAction()
            {
                totalVelocity.ValueChanged -= onValueChanged;
                materialVelocity.PropertyChanged -= onValueChanged;
            }
            _unregisterActions.Add(unregisterAction);

            _disposables.Add(offsetBoundedValue);

            return offsetBoundedValue;
        }
    }
}
