/*
 * Keeps one selected context out of a list of contexts with unique IDs. It exposes that selection
 * through four linked values: the context choice itself, an ID, a refracted angle and a virtual
 * probe aperture (VPA). Writing the ID, angle or VPA resolves a context and assigns it to the
 * choice value. The choice value's setter, SetCurrentContext, then refreshes the other three
 * values and forwards a changed ID to the pipeline configurator and the playback manager.
 * Separately, during acquisition with an inspection present, it follows scan and index position
 * changes to report the context actually firing. Any change to the context list, or a call to
 * SwapSource, re-validates the list and recomputes bounds, increments and read-only flags.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Mechanical;
using Minoza.Model.Diagnostic;
using Minoza.Model.Display.Colors;
using Minoza.Model.Extensions;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology
{
    internal class ContextSelector : IContextSelector, IDisposable
    {
        /// <summary>
        /// Becomes false when the refracted-angle step across the contexts is approximately zero,
        /// meaning no angle can be chosen.
        /// </summary>
        public bool IsAngleSelectionAvailable { get; private set; }

        public event Action CurrentContextChanged;

        public IChoiceProperty<IContext> Contexts
        {
            get { return _contextSelector; }
        }

        public INumericProperty<double> CurrentContextAngle
        {
            get { return _currentContextAngle; }
        }

        public INumericProperty<double> CurrentContextVPA
        {
            get { return _currentContextVpa; }
        }

        public INumericProperty<int> SelectedContextID
        {
            get
            {
                return _selectedContextId;
            }
        }

        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            // Setting the current value again does nothing; any real change is pushed to every
            // selector through UpdateAvailabilityAndReadOnly.
            set
            {
                if (_isReadOnly == value)
                {
                    return;
                }

                _isReadOnly = value;
                UpdateAvailabilityAndReadOnly();
            }
        }

        public bool IsAngleReadOnly
        {
            get { return _isAngleReadOnly; }
            // There is no equality check, so even an unchanged value re-applies all read-only
            // flags.
            set
            {
                _isAngleReadOnly = value;
                UpdateAvailabilityAndReadOnly();
            }
        }

        public bool IsVpaReadOnly
        {
            get { return _isVpaReadOnly; }
            set
            {
                _isVpaReadOnly = value;
                UpdateAvailabilityAndReadOnly();
            }
        }

        public IReadOnlyValueProperty<IContext> CurrentFiringContext
        {
            get { return _currentFiringContext; }
        }

        private readonly BaseUtil.Net.Value.ChoiceValue<IContext> _instanceValueSelector;
        private readonly BaseUtil.Net.Value.Presentation.ChoiceProperty<IContext> _contextSelector;
        private readonly BaseUtil.Net.Value.BoundedValue<int> _idSelector;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _angleSelector;
        private readonly BaseUtil.Net.Value.BoundedValue<double> _vpaSelector;
        private readonly NotificationLock _selectorLock;
        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<int> _selectedContextId;
        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<double> _currentContextAngle;
        private readonly BaseUtil.Net.Value.Presentation.NumericProperty<double> _currentContextVpa;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly uint _groupId;
        private readonly IPlaybackCommandManager _playbackManager;
        private readonly IInternalInspection _inspection;
        private readonly SimpleValueProperty<IContext> _currentFiringContext;
        /// <summary>
        /// Starts at uint.MaxValue so that the first change of selection reaches the pipeline
        /// configurator. OnCurrentContextChanged skips any ID equal to this field.
        /// </summary>
        private uint _lastConfiguredContext = uint.MaxValue;
        private IContext _currentContext;
        private IObservableReadOnlyList<IContext> _contexts;
        private bool _isReadOnly;
        private readonly VpaConverter _vpaConverter;
        private bool _isAngleReadOnly;
        private bool _isVpaReadOnly;
        /// <summary>
        /// Last firing context that was notified, compared by reference in UpdateFiringContext.
        /// </summary>
        private IContext _oldFiringContext;
        /// <summary>
        /// Starts as Unknown, so position subscriptions and firing-context lookups stay off until
        /// OnStateChanged reports Acquisition.
        /// </summary>
        private State _state = State.Unknown;
        private bool _isLinearAtZero;

        /// <summary>
        /// Throws for a null or empty list or a null configurator, and throws NotSupportedException
        /// for duplicate IDs. The first context in the list becomes the initial selection.
        /// </summary>
        public ContextSelector(IObservableReadOnlyList<IContext> contexts, bool isReadOnly, IBusinessPipelineConfigurator businessPipelineConfigurator, uint groupId, IPlaybackCommandManager playbackCommandManager = null, IInternalInspection inspection = null, IProbePositioning probePositioning = null)
        {
            if (contexts == null)
                throw new ArgumentNullException("contexts");

            if (contexts.Count <= 0)
                throw new ArgumentException("Context collection cannot be empty", "contexts");

            _businessPipelineConfigurator = businessPipelineConfigurator ?? throw new ArgumentNullException("businessPipelineConfigurator");
            _groupId = groupId;
            _playbackManager = playbackCommandManager;
            _inspection = inspection;

            ValidateContexts(contexts);

            _contexts = contexts;
            _isReadOnly = isReadOnly;
            _vpaConverter = new VpaConverter(contexts);

            var valuePool = ValueBuilderPool.Instance;
            var propertyPool = PropertyBuilderPool.Instance;

            // During construction, every builder uses this lock so that all the values and
            // properties share it. The builders come from the shared pools, so their lock is set
            // back to the pool's lock at the end of the constructor.
            _selectorLock = new NotificationLock(valuePool.NotificationLock);

            var instanceValueBuilder = valuePool.GetChoiceValueBuilderInstance<IContext>(DiagnosticSingleton.HandlePropertyLogging);
            var contextPropertyBuilder = propertyPool.GetChoicePropertyBuilderInstance<IContext>(DiagnosticSingleton.HandlePropertyLogging);
            instanceValueBuilder.NotificationLock = _selectorLock;
            contextPropertyBuilder.NotificationLock = _selectorLock;

            var idValueBuilder = valuePool.GetBoundedValueBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging);
            var idPropertyBuilder = propertyPool.GetNumericPropertyBuilderInstance<int>(DiagnosticSingleton.HandlePropertyLogging);
            idValueBuilder.NotificationLock = _selectorLock;
            idPropertyBuilder.NotificationLock = _selectorLock;

            var angleValueBuilder = valuePool.GetBoundedValueBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
            var anglePropertyBuilder = propertyPool.GetNumericPropertyBuilderInstance<double>(DiagnosticSingleton.HandlePropertyLogging);
            angleValueBuilder.NotificationLock = _selectorLock;
            anglePropertyBuilder.NotificationLock = _selectorLock;

            _currentContext = contexts.First();

            // The getter reads _currentContext; every write goes through SetCurrentContext.
            _instanceValueSelector = instanceValueBuilder.SetAvailableItemsLocal(contexts).
                                                          SetValue(() => _currentContext, SetCurrentContext).
                                                          BuildResult("InstanceContextSelectorValue");

            _contextSelector = contextPropertyBuilder.Reset().
                                                      SetSourceValue(_instanceValueSelector).
                                                      BuildResult("InstanceContextSelectorProperty");

            idValueBuilder.Reset();
            // These wide bounds are narrowed to the actual minimum and maximum IDs by
            // UpdateIdSelectors. The ID is cast from uint to int in both directions.
            _idSelector = idValueBuilder.SetFullBoundary(0, int.MaxValue - 1).
                                         SetFixedResolution(1).
                                         SetValue(() => (int)_instanceValueSelector.Value.ID, SelectById).
                                         BuildResult("SelectedContextID_Value");

            idPropertyBuilder.Reset();
            _selectedContextId = idPropertyBuilder.SetSourceValue(_idSelector).
                                                   SetDecimalDigits(0).
                                                   SetIncrementPreDefined(new List<int> { 1, 10 }).
                                                   BuildResult("SelectedContextID_Property");

            _selectedContextId.UpdateDebugInformation(GetType().FullName, ".ctor");

            angleValueBuilder.Reset();
            // The range of -90 to 90 degrees is narrowed to the contexts' minimum and maximum
            // angles by UpdateAngleSelectors.
            _angleSelector = angleValueBuilder.SetFullBoundary(-90, 90).
                                                            SetUnlimitedResolution().
                                                            SetValue(() => _instanceValueSelector.Value.BeamPositioning.RefractedAngleRelativeToProbe, SelectByAngle).
                                                            SetUnitType(UnitType.Degree).
                                                            BuildResult("CurrentContextAngle_Value");

            var angleIncrements = GetAngleStepIncrements();
            anglePropertyBuilder.Reset();
            _currentContextAngle = anglePropertyBuilder.SetSourceValue(_angleSelector).
                                                        SetDecimalDigits(1).
                                                        SetIncrementPreDefined(angleIncrements).
                                                        SetUnit(UnitType.Degree).
                                                        SetColor(UltrasoundColors.AngleRulerColor).
                                                        BuildResult("CurrentContextAngle_Property");

            _currentContextAngle.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The angle builder is reused after a Reset, this time without a unit. The maximum is
            // lowered to the contexts' largest VPA by UpdateVirtualProbeAppertureSelectors, while
            // the minimum stays 1.
            angleValueBuilder.Reset();
            _vpaSelector = angleValueBuilder.SetFullBoundary(1, 999999).
                                                          SetFixedResolution(1).
                                                          SetValue(GetVpa, SelectByVpa).
                                                          BuildResult("CurrentContextVPA_Value");
            anglePropertyBuilder.Reset();
            _currentContextVpa = anglePropertyBuilder.SetSourceValue(_vpaSelector).
                                                      SetDecimalDigits(0).
                                                      SetIncrementPreDefined(new List<double> { 1, 10 }).
                                                      SetColor(UltrasoundColors.AngleRulerColor).
                                                      BuildResult("CurrentContextVPA_Property");

            _currentContextVpa.UpdateDebugInformation(GetType().FullName, ".ctor");

            // The value is recomputed by GetFiringContext on each read. Listeners are notified
            // only from UpdateFiringContext.
            _currentFiringContext = new SimpleValueProperty<IContext>(
                GetFiringContext, null, () => true);
            _oldFiringContext = GetFiringContext();

            UpdateIdSelectors();
            UpdateVirtualProbeAppertureSelectors();
            UpdateAvailabilityAndReadOnly();

            // The angle update runs after the read-only pass, so its rule stays in force: an angle
            // step of zero makes the angle value read-only.
            UpdateAngleSelectors();
            instanceValueBuilder.NotificationLock = valuePool.NotificationLock;
            contextPropertyBuilder.NotificationLock = valuePool.NotificationLock;
            idValueBuilder.NotificationLock = valuePool.NotificationLock;
            idPropertyBuilder.NotificationLock = valuePool.NotificationLock;
            angleValueBuilder.NotificationLock = valuePool.NotificationLock;
            anglePropertyBuilder.NotificationLock = valuePool.NotificationLock;
            // Registration comes last so that a list change cannot run SwapSource on a partly
            // built selector.
            RegisterToContextsEvents();
        }

        /// <summary>
        /// Unsubscribing before the state changes keeps handlers from being attached twice.
        /// Resubscribing only happens in Acquisition, and the firing context and read-only flag are
        /// then recomputed for the new state.
        /// </summary>
        public void OnStateChanged(State state)
        {
            if (_state == state)
            {
                return;
            }

            UnsubscribeToPositionChange();
            _state = state;
            SubscribeToPositionChange();
            UpdateFiringContext();
            UpdateReadOnly();
        }

        public void SetIsLinearAtZero(bool isLinearAtZero)
        {
            _isLinearAtZero = isLinearAtZero;
            UpdateReadOnly();
        }

        private void UpdateReadOnly()
        {
            // Read-only only when both conditions hold. For example, linear-at-zero outside
            // acquisition leaves the selector editable.
            IsReadOnly = _isLinearAtZero && _state == State.Acquisition;
        }

        private void SubscribeToPositionChange()
        {
            if (_state != State.Acquisition)
            {
                return;
            }

            if (_inspection == null)
            {
                return;
            }

            // A change in either position can move the firing context, so both positions trigger a
            // refresh.
            _inspection.ScanPosition.PropertyChanged += OnFiringContextNeedUpdate;
            _inspection.IndexPosition.PropertyChanged +=OnFiringContextNeedUpdate;
        }

        /// <summary>
        /// Runs whatever the state is. Removing a handler that was never added to a standard event
        /// has no effect.
        /// </summary>
        private void UnsubscribeToPositionChange()
        {
            if (_inspection == null)
            {
                return;
            }

            _inspection.ScanPosition.PropertyChanged -= OnFiringContextNeedUpdate;
            _inspection.IndexPosition.PropertyChanged -=OnFiringContextNeedUpdate;
        }

        private void RegisterToContextsEvents()
        {
            if (_contexts != null)
            {
                _contexts.CollectionChanged += OnContextsOnCollectionChanged;
            }
        }

        private void UnregisterFromContextsEvents()
        {
            if (_contexts != null)
            {
                _contexts.CollectionChanged -= OnContextsOnCollectionChanged;
            }
        }

        /// <summary>
        /// Validation runs before anything is replaced, so a list with duplicate IDs throws and
        /// leaves the previous source and subscriptions in place. The bound and flag updates run
        /// inside the scope of the lock the values were built with.
        /// </summary>
        internal void SwapSource(IObservableReadOnlyList<IContext> contexts)
        {
            ValidateContexts(contexts);

            UnregisterFromContextsEvents();

            _contexts = contexts;
            _vpaConverter.UpdateContexts(_contexts);

            _instanceValueSelector.Items.Swap(contexts);

            RegisterToContextsEvents();

            using (_selectorLock.GetLockedScope())
            {
                UpdateIdSelectors();
                UpdateAngleSelectors();
                UpdateVirtualProbeAppertureSelectors();
                UpdateAvailabilityAndReadOnly();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // ReSharper disable once GCSuppressFinalizeForTypeWithoutDestructor
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Event handlers are removed first, so no notification reaches properties that are already
        /// disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            UnregisterFromContextsEvents();
            UnsubscribeToPositionChange();

            _selectorLock.Dispose();

            _contextSelector.Dispose();
            _instanceValueSelector.Dispose();
            _selectedContextId.Dispose();

            _currentContextAngle.Dispose();
            _currentContextVpa.Dispose();
        }

        protected virtual void OnCurrentContextChanged()
        {
            // When the ID is unchanged, the pipeline is left alone. Otherwise the firing context
            // is refreshed, the group is reconfigured and the ID is remembered. Playback is
            // notified last, and only if a playback manager was supplied.
            var newContextId = _contextSelector.Value.ID;

            if (newContextId == _lastConfiguredContext)
            {
                return;
            }

            UpdateFiringContext();
            _businessPipelineConfigurator.SetCurrentContextId(_groupId,newContextId);
            _lastConfiguredContext = newContextId;
            _playbackManager?.OnCurrentContextChanged((int)_groupId, newContextId);
        }

        private void UpdateFiringContext()
        {
            var newFiringContext = GetFiringContext();
            // Listeners are notified only when the resolved context is a different instance.
            if (_oldFiringContext != newFiringContext)
            {
                _currentFiringContext.NotifyValuePropertyChanged();
                _oldFiringContext = newFiringContext;
            }
        }

        /// <summary>
        /// For example, IDs 0, 1 and 1 form a group of two for ID 1, so NotSupportedException is
        /// thrown.
        /// </summary>
        private static void ValidateContexts(IEnumerable<IContext> contexts)
        {
            var ids = contexts.ExtractIds();

            var hasDublicated = ContainsDuplicated(ids, new IntegerEqualityComparer<uint>());
            if (hasDublicated)
            {
                throw new NotSupportedException("All context IDs must be unique.");
            }
        }

        private static bool ContainsDuplicated<T>(IEnumerable<T> items, IEqualityComparer<T> comparer)
        {
            // Groups the items by the comparer and reports true as soon as any group holds more
            // than one item.
            return items.GroupBy(item => item, comparer).Where(group => group.Count() > 1).Select(group => group.Key).Any();
        }

        private void OnContextsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Any add, remove or reset re-runs SwapSource on the same list, which re-validates IDs
            // and recomputes every bound.
            SwapSource(_contexts);
        }

        private void SetCurrentContext(IContext context)
        {
            // The field is stored first so that the ID, angle and VPA getters read the new context
            // when they are notified.
            _currentContext = context;

            // The three selector notifications and CurrentContextChanged are raised while
            // property-changed notifications are disabled. Pipeline and playback updates happen
            // after the scope closes.
            using (NotificationLockProvider.Instance.GetDisablePropertyChangedScope())
            {
                _idSelector.NotifyValuePropertyChanged();
                _angleSelector.NotifyValuePropertyChanged();
                _vpaSelector.NotifyValuePropertyChanged();
                CurrentContextChanged?.Invoke();
            }

            OnCurrentContextChanged();
        }

        private void UpdateIdSelectors()
        {
            var informations = _contextSelector.AvailableValues.ExtractIdInformations();
            // Throws when the extracted ID step is not constant. Otherwise the ID value takes the
            // contexts' minimum, maximum and step, and its current value is the selected ID.
            if (!informations.IsStepConstant)
            {
                throw new NotSupportedException("Non-consecutive context ID is not supported.");
            }

            _idSelector.IsReadOnly = _isReadOnly;
            _idSelector.SetValues((int)informations.Minimum,
                                  (int)informations.Maximum,
                                  (int)informations.Step,
                                  (int)_instanceValueSelector.Value.ID);
        }

        private void UpdateAngleSelectors()
        {
            var informations = _contextSelector.AvailableValues.ExtractRefractedAngleRelativeToProbeInformations();
            if (!informations.IsStepConstant)
            {
                throw new NotSupportedException("Non-consecutive context angle is not supported.");
            }

            // A zero step means every context has the same angle, so the angle value becomes
            // read-only and angle selection is reported unavailable.
            if (informations.Step.AreApproximatelyEqual(0))
            {
                _angleSelector.IsReadOnly = true;
                IsAngleSelectionAvailable = false;
            }
            else
            {
                _angleSelector.IsReadOnly = _isReadOnly;
                IsAngleSelectionAvailable = true;
            }

            // The displayed property is also read-only for a single context or when the selector
            // is read-only.
            _currentContextAngle.IsReadOnly = informations.Step.AreApproximatelyEqual(0) ||
                                              _isReadOnly                                ||
                                              _contexts.Count <= 1;

            _angleSelector.SetValues(informations.Minimum,
                                     informations.Maximum,
                                     _instanceValueSelector.Value.BeamPositioning.RefractedAngleRelativeToProbe);

            // The increments are rebuilt from the new list and swapped into the property, keeping
            // its bounded value and unit converter.
            UpdateAngleSelectorIncrements();
        }

        private void UpdateAngleSelectorIncrements()
        {
            var strategy = new PredefinedStrategy<double>(GetAngleStepIncrements(), NotificationLockProvider.Instance.PropertyChangedLock);
            _currentContextAngle.Swap(_currentContextAngle.BoundedValue, _currentContextAngle.UnitConverter, strategy);
        }

        private IEnumerable<double> GetAngleStepIncrements()
        {
            // A single context gets an increment of 1. Otherwise the increment is the absolute
            // angle step, so a step of -0.5 gives {0.5}.
            return _contexts.Count <= 1
                ? new List<double> { 1 }
                : GetAngleIncrementFactors(_contexts.ExtractRefractedAngleStep()).ToList();
        }

        private static IEnumerable<double> GetAngleIncrementFactors(double first)
        {
            return new List<double> { Math.Abs(first) };
        }

        private void UpdateVirtualProbeAppertureSelectors()
        {
            var informations = _contextSelector.AvailableValues.ExtractVirtualProbeAppertureInformations();
            if (!informations.IsStepConstant)
            {
                throw new NotSupportedException("Non-consecutive context VPA is not supported.");
            }

            // Read-only when the selector is read-only or there is at most one context. Only the
            // maximum follows the list.
            _vpaSelector.IsReadOnly = _isReadOnly || _contextSelector.AvailableValues.Count <= 1;
            _vpaSelector.Maximum = informations.Maximum;
        }

        private void SelectById(int id)
        {
            // First throws InvalidOperationException when no context has the requested ID.
            _instanceValueSelector.Value = _instanceValueSelector.AvailableValues.First(context => context.ID == id);
        }

        private void SelectByAngle(double refractedAngle)
        {
            // An empty list leaves the selection unchanged.
            if (!_contextSelector.AvailableValues.Any())
            {
                return;
            }

            // Picks the context whose angle is nearest the request, and on a tie the later context
            // wins. For angles 10, 20 and 30 with a request of 15, the tie between 10 and 20 keeps
            // 20, and 20 then beats 30 (distance 5 against 15).
            _instanceValueSelector.Value = _contextSelector.AvailableValues.Aggregate((x, y) => Math.Abs(x.BeamPositioning.RefractedAngleRelativeToProbe - refractedAngle) <
                                                                                               Math.Abs(y.BeamPositioning.RefractedAngleRelativeToProbe - refractedAngle)
                                                                                                   ? x
                                                                                                   : y);
        }

        private double GetVpa()
        {
            var length = _vpaConverter.ContextToVpa(_instanceValueSelector.Value);
            return length;
        }

        private void SelectByVpa(double vpa)
        {
            // The cast truncates, so a VPA of 3.7 is looked up as 3.
            _instanceValueSelector.Value = _vpaConverter.VpaToContext((int)vpa);
        }

        private void UpdateAvailabilityAndReadOnly()
        {
            _contextSelector.IsReadOnly = _isReadOnly;

            _idSelector.IsReadOnly = _isReadOnly;
            // The angle and VPA flags can only add read-only on top of the shared flag, never
            // remove it.
            _angleSelector.IsReadOnly = _isAngleReadOnly || _isReadOnly;
            _currentContextVpa.IsReadOnly = _isVpaReadOnly || _isReadOnly;
        }

        private IContext GetFiringContext()
        {
            var fireContextAvailable = false;
            int fireContext = 0;
            // Asked only in Acquisition with an inspection. In every other case the selected
            // context is returned.
            if(_state==State.Acquisition && _inspection != null)
                fireContextAvailable = _inspection.GetFiringContext(out fireContext);

            if (fireContextAvailable)
            {
                // An index outside the available contexts falls back to the selection. For
                // example, with four contexts an index of 4 returns the selected context.
                if (fireContext < 0 || fireContext >= _contextSelector.AvailableValues.Count)
                {
                    return _contextSelector.Value;
                }
                return _contextSelector.AvailableValues[fireContext];
            }

            return _contextSelector.Value;
        }

        private void OnFiringContextNeedUpdate(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to the position's Value property trigger a refresh.
            if (e.PropertyName != nameof(BaseUtil.Net.Value.IBoundedValue<int>.Value))
            {
                return;
            }

            UpdateFiringContext();
        }

        public void SelectContextById(int id)
        {
           // Writing through the ID value goes through SelectById and SetCurrentContext, so all
           // the linked values, the pipeline and playback are updated.
           _idSelector.SetValue(id);
            
        }
    }
}
