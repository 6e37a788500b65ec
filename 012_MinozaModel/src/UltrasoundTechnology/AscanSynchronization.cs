using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Diagnostic;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Specialized;
using System.Linq;
using IGateCollection = Minoza.Model.UltrasoundTechnology.Gate.IGateCollection;
using Comparison = BaseUtil.Net.Math.Comparison;

namespace Minoza.Model.UltrasoundTechnology
{
    internal sealed class AscanSynchronization : IDisposable
    {
        private const uint BusinessGateIId = 0;

        /// <summary>
        /// Holds one entry per business available value with no de-duplication, so two gate-based
        /// values give GateICrossing twice.
        /// </summary>
        private readonly LocalObservableList<AScanSynchronizationType> _sourceSynchronizationTypes = new LocalObservableList<AScanSynchronizationType>(null);

        private readonly IPhasedArrayConventionalContextGroup _businessContextGroup;
        private readonly IInternalProbe _probe;
        private readonly ChoiceValue<AScanSynchronizationType> _sourceSynchronizationTypeValue;
        private readonly ChoiceProperty<AScanSynchronizationType> _sourceSynchronization;
        /// <summary>
        /// Read-only flag whose value is computed by IsSourceSynchronizationReadOnly. Inputs that
        /// change call NotifyValuePropertyChanged on it so the property re-reads the flag.
        /// </summary>
        private readonly ObservableValue<bool> _sourceSynchronizationExternalReadOnly;
        private readonly IObservableValue<bool> _isAscanWindowReadOnly;
        private BusinessCore.IGate _gateI;
        private int _currentContextId;
        private bool _isSourceSynchronizationReadOnly;

        public IChoiceProperty<AScanSynchronizationType> SourceSynchronization => _sourceSynchronization;
        public IGateCollection Gates { get; set; }
        public event Action ShowBeamDelaysResetWarning;
        
        public AscanSynchronization(IPhasedArrayConventionalContextGroup businessContextGroup, IObservableValue<bool> isAscanWindowReadOnly, IInternalProbe probe)
        {
            _businessContextGroup = businessContextGroup;
            _isAscanWindowReadOnly = isAscanWindowReadOnly;
            _probe = probe;

            // Filled before the choice value is built, because the value binds to this list as its
            // available items.
            UpdateSourceSynchronizationTypes();

            Action<string> logFunction = DiagnosticSingleton.HandlePropertyLogging;
            _sourceSynchronizationExternalReadOnly = ValueBuilderPool.Instance
                                                              .GetObservableValueBuilderInstance<bool>(logFunction, ".ctor")
                                                              .SetReadOnly(true)
                                                              .SetValue(IsSourceSynchronizationReadOnly, false)
                                                              .BuildResult(null);

            _sourceSynchronizationTypeValue = ValueBuilderPool.Instance
                                                              .GetChoiceValueBuilderInstance<AScanSynchronizationType>(logFunction, ".ctor")
                                                              .SetValue(GetSourceSynchronization, SetSourceSynchronization)
                                                              .SetAvailableItemsExternal(_sourceSynchronizationTypes)
                                                              .BuildResult($"{nameof(SourceSynchronization)}_Value");

            _sourceSynchronization = PropertyBuilderPool.Instance
                                                        .GetChoicePropertyBuilderInstance<AScanSynchronizationType>(logFunction, ".ctor")
                                                        .SetSourceValue(_sourceSynchronizationTypeValue)
                                                        .SetExternalReadOnly(_sourceSynchronizationExternalReadOnly)
                                                        .BuildResult($"{nameof(SourceSynchronization)}_Property");

            _sourceSynchronization.UpdateDebugInformation(GetType().FullName, ".ctor");

            _probe.ProbeWedgeChanged += OnProbeWedgeChanged;
            _businessContextGroup.GateCollectionChanged += OnBusinessGateCollectionChanged;

            UpdateGateIReference();
            SubscribeToBusinessEvents();

            var businessSourceSynchronization = _businessContextGroup.AScanSynchronization;
            businessSourceSynchronization.ValueChanged += OnBusinessAScanSynchronizationValueChanged;
            businessSourceSynchronization.AvailableValues.CollectionChanged += OnBusinessAScanSynchronizationCollectionChanged;
        }

        public void Dispose()
        {
            _probe.ProbeWedgeChanged -= OnProbeWedgeChanged;

            if (_gateI != null)
            {
                _gateI.EventTypeChanged -= OnBusinessGateIEventTypeChanged;
            }

            _businessContextGroup.GateCollectionChanged -= OnBusinessGateCollectionChanged;

            var businessSourceSynchronization = _businessContextGroup.AScanSynchronization;
            businessSourceSynchronization.ValueChanged -= OnBusinessAScanSynchronizationValueChanged;
            businessSourceSynchronization.AvailableValues.CollectionChanged -= OnBusinessAScanSynchronizationCollectionChanged;

            _sourceSynchronizationTypes.Dispose();
            _sourceSynchronizationTypeValue.Dispose();
            _sourceSynchronization.Dispose();

            _sourceSynchronizationExternalReadOnly.Dispose();
        }

        private void UpdateSourceSynchronizationTypes()
        {
            var aScanSynchronizationTypes = _businessContextGroup.AScanSynchronization.AvailableValues.Select(type =>
                                                                {
                                                                    return type.IsMainBang ? AScanSynchronizationType.Pulse : AScanSynchronizationType.GateICrossing;
                                                                }).ToList();

            _sourceSynchronizationTypes.Swap(aScanSynchronizationTypes);
        }

        private bool IsSourceSynchronizationReadOnly()
        {
            var gateIEventType = _businessContextGroup.Gates[BusinessGateIId].EventType;

            return _isAscanWindowReadOnly.Value
                || _businessContextGroup.GroupTechnology == Technology.ConventionalUltrasound
                || IsWedgeAngleDifferentFromZero()
                || gateIEventType == GateEventType.Peak
                || _isSourceSynchronizationReadOnly;
        }

        private AScanSynchronizationType GetSourceSynchronization()
        {
            return _businessContextGroup.AScanSynchronization.Value.IsMainBang ? AScanSynchronizationType.Pulse : AScanSynchronizationType.GateICrossing;
        }

        private void SetSourceSynchronization(AScanSynchronizationType aScanSynchronizationType)
        {
            if (aScanSynchronizationType == AScanSynchronizationType.GateICrossing)
            {
                ApplyCurrentContextBeamDelayToAllContexts();
            }

            var businessSyncType = aScanSynchronizationType == AScanSynchronizationType.GateICrossing
                          ? SynchronizationSource.CreateGate(BusinessGateIId, GateEventType.Crossing)
                          : SynchronizationSource.CreateMainBang();

            _businessContextGroup.AScanSynchronization.Value = businessSyncType;

            Gates.GetGate(GateID.I)?.SetAscanSynchronizationType(aScanSynchronizationType);
        }

        /// <summary>
        /// Example: contexts 0, 1 and 2 with delays 1.0, 1.2 and 1.5 µs and current context 1 all
        /// become 1.2 µs, and the warning event is raised. When all delays already equal the
        /// current one, nothing is written and no warning is raised.
        /// </summary>
        private void ApplyCurrentContextBeamDelayToAllContexts()
        {
            var originalDelays = _businessContextGroup.Contexts.ToDictionary(context => context.ID, context => context.BeamDelay);

            var currentContextBeamDelayBoundedValue = _businessContextGroup.Contexts[_currentContextId].BeamDelay;

            var allDelaysSetToCurrent = originalDelays.ToDictionary(contextIdDelayPair => contextIdDelayPair.Key, _ => currentContextBeamDelayBoundedValue);

            // Both dictionaries come from the same keys in the same order, so SequenceEqual
            // effectively compares each context's delay with the current one.
            if (!originalDelays.SequenceEqual(allDelaysSetToCurrent))
            {
                _businessContextGroup.SetMultipleBeamDelays(allDelaysSetToCurrent, UnitType.Microsecond);
                ShowBeamDelaysResetWarning?.Invoke();
            }
        }

        /// <summary>
        /// A single-element wedge is checked first, then a multi-element wedge if present,
        /// otherwise the dual wedge. Each angle is compared with 0 approximately, so tiny rounding
        /// values count as zero.
        /// </summary>
        private bool IsWedgeAngleDifferentFromZero()
        {
            var probeData = _probe.ConfiguredWedge.Value;

            if (probeData.ElementType.Value == ProbeElementType.SingleElement)
            {
                return !Comparison.AreApproximatelyEqual(probeData.SingleElementWedge.Angle.Value, 0);
            }

            if (probeData.MultiElementWedge is not null)
            {
                return !Comparison.AreApproximatelyEqual(probeData.MultiElementWedge.Angle.Value, 0);
            }

            return !Comparison.AreApproximatelyEqual(probeData.MultiElementDualWedge.Angle.Value, 0);
        }

        public void UpdateCurrentContext(int currentContextId)
        {
            _currentContextId = currentContextId;
        }

        /// <summary>
        /// The notification makes the property re-evaluate its read-only state with the new flag.
        /// </summary>
        public void SetSourceSynchronizationReadOnly(bool isReadOnly)
        {
            _isSourceSynchronizationReadOnly = isReadOnly;
            _sourceSynchronizationExternalReadOnly.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The business available values changed, so the choice value is notified and the mapped
        /// item list rebuilt.
        /// </summary>
        private void OnBusinessAScanSynchronizationCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            _sourceSynchronizationTypeValue.NotifyValuePropertyChanged();
            UpdateSourceSynchronizationTypes();
        }

        private void OnBusinessAScanSynchronizationValueChanged(object sender, EventArgs eventArgs)
        {
            UpdateSourceSynchronizationTypes();
        }

        private void OnProbeWedgeChanged(bool transducerChanged, bool wedgeChanged)
        {
            if(!wedgeChanged)
            {
                return;
            }

            if (_sourceSynchronizationTypeValue.Value == AScanSynchronizationType.GateICrossing && IsWedgeAngleDifferentFromZero())
            {
                _sourceSynchronizationTypeValue.SetValue(AScanSynchronizationType.Pulse);
            }
        }

        /// <summary>
        /// The old gate is unsubscribed before the reference is replaced; otherwise the removed
        /// gate would keep invoking the handler and the new gate would never be observed.
        /// </summary>
        private void OnBusinessGateCollectionChanged(object sender, EventArgs e)
        {
            UnsubscribeFromBusinessEvents();
            UpdateGateIReference();
            SubscribeToBusinessEvents();
        }

        private void UpdateGateIReference()
        {
            _gateI = _businessContextGroup.Gates[BusinessGateIId];
        }

        private void SubscribeToBusinessEvents()
        {
            if (_gateI != null)
            {
                _gateI.EventTypeChanged += OnBusinessGateIEventTypeChanged;
            }
        }

        private void UnsubscribeFromBusinessEvents()
        {
            if (_gateI != null)
            {
                _gateI.EventTypeChanged -= OnBusinessGateIEventTypeChanged;
            }
        }

        /// <summary>
        /// A change of gate I's event type, for example to Peak, can flip the read-only result, so
        /// the flag is re-evaluated.
        /// </summary>
        private void OnBusinessGateIEventTypeChanged()
        {
            _sourceSynchronizationExternalReadOnly.NotifyValuePropertyChanged();
        }
    }
}
