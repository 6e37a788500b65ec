/*
 * Keeps one overlay for each displayable gate of a group in step with the model, for drawing on a
 * pair of display axes. BindToConfiguration stores the dependencies, builds the first overlays and
 * then subscribes to model changes. Each later change to gate enablement, configuration type, the
 * gate collection, contexts, the A-scan start or range, synchronization, the unit system, the
 * merged B-scan window or the positioning provider leads to UpdateGates, which adds, refreshes or
 * removes overlays and rewires the per-gate observers. UnbindConfiguration disposes the overlays
 * and detaches the handlers, and the handlers rely on fields that only BindToConfiguration sets.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Overlays
{
    internal sealed class GatesOverlay
    {
        private readonly LocalObservableList<GateOverlay> _gates = new LocalObservableList<GateOverlay>(null);
        private readonly bool _displayCurvedGateInSoundPath;
        private readonly bool _canOverrideVisibilityForBScan;
        /// <summary>
        /// One trigger per gate, rebuilt in UpdateGatesObservers each time the gates are updated.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _gatesEnabledObservers = new List<PropertyChangeActionTrigger>();
        private readonly List<PropertyChangeActionTrigger> _gatesConfigurationObservers = new List<PropertyChangeActionTrigger>();
        /// <summary>
        /// Holds the A-scan start and range triggers, which are replaced whenever the contexts
        /// change.
        /// </summary>
        private readonly DisposableComposite _contextAscanWindowObservers = new DisposableComposite();
        /// <summary>
        /// The list whose GateCollectionChanged event is currently handled, kept so the handler can
        /// be detached before another list is subscribed.
        /// </summary>
        private ISynchronizedBusinessContextAndGateList _synchronizedBusinessContextAndGateList;
        private ContextsWrapper _contextsWrapper;
        private IContextGatePositioningProvider _beamFormationPositioningProvider;
        private IInternalGroup _group;
        private IValueProperty<IContext> _currentContext;
        private bool _displayOnDataCursor;
        private IInternalDisplayAxis _horizontalAxis;
        private IInternalDisplayAxis _verticalAxis;
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();

        /// <summary>
        /// Exposes the overlays only as read-only gates, so consumers can observe additions and
        /// removals but cannot change the list.
        /// </summary>
        public IObservableReadOnlyList<ITwoDimensionalGate> Gates
        {
            get { return _gates; }
        }

        /// <summary>
        /// Both flags are fixed for the object's lifetime: the curved-path flag goes to every new
        /// overlay, and the override flag is read by CanDisplayGate.
        /// </summary>
        public GatesOverlay(bool displayCurvedGateInSoundPath, bool canOverrideVisibilityForBScan)
        {
            _displayCurvedGateInSoundPath = displayCurvedGateInSoundPath;
            _canOverrideVisibilityForBScan = canOverrideVisibilityForBScan;
        }

        public void BindToConfiguration(ContextsWrapper contextsWrapper, 
                                        IContextGatePositioningProvider beamFormationPositioningProvider,
                                        IInternalGroup group, IValueProperty<IContext> currentContext,
                                        bool displayOnDataCursor, IInternalDisplayAxis horizontalAxis,
                                        IInternalDisplayAxis verticalAxis)
        {
            // All arguments except the flag must be non-null, because the handlers dereference
            // these fields without further checks.
            contextsWrapper.ThrowIfNull(nameof(contextsWrapper));
            beamFormationPositioningProvider.ThrowIfNull(nameof(beamFormationPositioningProvider));
            group.ThrowIfNull(nameof(group));
            currentContext.ThrowIfNull(nameof(currentContext));
            horizontalAxis.ThrowIfNull(nameof(horizontalAxis));
            verticalAxis.ThrowIfNull(nameof(verticalAxis));
            
            _contextsWrapper = contextsWrapper;
            _beamFormationPositioningProvider = beamFormationPositioningProvider;
            _group = group;
            _currentContext = currentContext;
            _displayOnDataCursor = displayOnDataCursor;
            _horizontalAxis = horizontalAxis;
            _verticalAxis = verticalAxis;

            // Overlays and per-gate observers are built before the model events are subscribed, so
            // the first pass is not repeated by an event.
            UpdateGates(_verticalAxis, _horizontalAxis);
            RegisterToModelEvents();
            RegisterToAscanWindowEvents();
        }
        
        public void UnbindConfiguration()
        {
            // Overlays are disposed before the model handlers are removed, which leaves the
            // exposed list empty after unbinding.
            DisposeGatesAndClear();
            UnregisterFromModelEvents();
            _contextAscanWindowObservers?.Dispose();

            // Detaches the handler that UpdateGatesObservers last attached.
            if (_synchronizedBusinessContextAndGateList != null)
            {
                _synchronizedBusinessContextAndGateList.GateCollectionChanged -= OnGateCollectionChanged;
            }
            
            // Once these per-gate triggers are disposed, gate property changes no longer reach
            // this object.
            _gatesEnabledObservers.ForEach(observer => observer.Dispose());
            _gatesEnabledObservers.Clear();
            
            _gatesConfigurationObservers.ForEach(observer => observer.Dispose());
            _gatesConfigurationObservers.Clear();
        }
        private void UpdateGates()
        {
            UpdateGates(_verticalAxis, _horizontalAxis);
        }
        private void RegisterToAscanWindowEvents()
        {
            // Disposes the triggers from any earlier call before new ones are added, so calls
            // repeated on context changes do not stack subscriptions.
            _contextAscanWindowObservers.Dispose();
           
            // With no contexts no A-scan triggers are created; OnContextsCollectionChanged calls
            // this method again when contexts arrive.
            if (!_contextsWrapper.Contexts.Any())
           {
			   return;
		   }

           var startTrigger = PropertyChangeActionTriggerFactory
               .CreateValueActionTrigger(_group.AScanStart, HandleAScanStartRangeChange);
           _contextAscanWindowObservers.Add(startTrigger);
           
           var rangeTrigger = PropertyChangeActionTriggerFactory
               .CreateValueActionTrigger(_group.AScanRange, HandleAScanStartRangeChange);
           _contextAscanWindowObservers.Add(rangeTrigger);
        }
        
        private void RegisterToModelEvents()
        {
            if (_beamFormationPositioningProvider != null)
            {
                // A change of formation repositions the gates, so the overlays are refreshed.
                _beamFormationPositioningProvider.FormationChanged += HandlePositioningProviderFormationChanged;
            }
         
            _contextsWrapper.Contexts.CollectionChanged += OnContextsCollectionChanged;
            _group.MergedBScanWindow.IsEnabledChanged += OnMergedBScanEnabledChanged;
            
           // The unit system is global and changes the displayed gate values, so a change triggers
           // a refresh.
           _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(Units.Instance.CurrentUnitSystem,
                           HandleCurrentUnitSystemChange));
            // This trigger is tied to the SourceSynchronization property of the formation that is
            // current at bind time, because CanDisplayGate hides gate 0 when it is Pulse.
            _observers.Add(PropertyChangeActionTriggerFactory
                .CreateValueActionTrigger(_group.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization,
                    HandleAScanSynchroValueChange));
        }

        private void UnregisterFromModelEvents()
        {
            // Disposing the triggers stops unit-system and synchronization changes from reaching
            // this object.
            _observers.ForEach(observer => observer.Dispose());
            _observers.Clear();

            if (_group != null)
            {
                _group.MergedBScanWindow.IsEnabledChanged -= OnMergedBScanEnabledChanged;
            }

            if (_contextsWrapper != null)
            {
                _contextsWrapper.Contexts.CollectionChanged -= OnContextsCollectionChanged;
            }
            
            if (_beamFormationPositioningProvider != null)
            {
                _beamFormationPositioningProvider.FormationChanged -= HandlePositioningProviderFormationChanged;
            }
        }

        private void DisposeGatesAndClear()
        {
            DisposeGates();
            _gates.Clear();
        }
        
        /// <summary>
        /// Disposes each overlay but leaves it in the list; DisposeGatesAndClear clears the list
        /// afterwards.
        /// </summary>
        private void DisposeGates()
        {
	        foreach (GateOverlay gateOverlay in _gates)
	        {
		        gateOverlay.Dispose();
	        }
        }
        
        /// <summary>
        /// The new value is ignored because UpdateGates re-evaluates every gate.
        /// </summary>
        private void OnGateEnabledChange(bool enabled)
        {
            UpdateGates();
        }
        
        private void OnGateConfigurationTypeChange(GateConfigurationType configurationType)
        {
            UpdateGates();
        }
        
        /// <summary>
        /// A change to the gate collection disposes the overlays of gates that no longer exist,
        /// then refreshes the overlays and rewires the per-gate observers.
        /// </summary>
        private void OnGateCollectionChanged(object sender, EventArgs e)
        {
            IReadOnlyList<IGate> gates = _group.Gates;
            // An overlay is removed when its id matches no current gate; when the group has no
            // gate list, every overlay is removed. ToList takes a snapshot first, so removing from
            // _gates does not disturb the enumeration.
            foreach (GateOverlay gateOverlay in _gates.Where(g => gates == null || gates.All(gate => (GateID) gate.ID != g.Id)).ToList())
            {
                gateOverlay.Dispose();
                _gates.Remove(gateOverlay);
            }

            UpdateGates();
        }

        /// <summary>
        /// The vertical axis arrives as the ultrasound axis and the horizontal axis as the probe
        /// axis, and GateOverlay takes the probe axis first.
        /// </summary>
        private void UpdateGates(IInternalDisplayAxis ultrasoundAxis, IInternalDisplayAxis probeAxis)
        {
            // The context and gate list is fetched once and passed to each overlay created in this
            // pass.
            ISynchronizedBusinessContextAndGateList contextAndGateList = GetContextAndGateList();

            IReadOnlyList<IGate> gates = _group.Gates;
            if (gates != null)
            {
                foreach (var gate in gates)
                {
                    GateID gateId = (GateID) gate.ID;
                    // Overlays are matched to gates by id, so an existing overlay is refreshed in
                    // place instead of being recreated.
                    GateOverlay gateOverlay = _gates.FirstOrDefault(g => g.Id == gateId);
                    if (CanDisplayGate(gate))
                    {
                        if (gateOverlay != null)
                        {
                            gateOverlay.UpdateSegments();
                        }
                        else
                        {
                            GateOverlay newGateOverlay = new GateOverlay(gateId, probeAxis,
                                                                         ultrasoundAxis,
                                                                         _beamFormationPositioningProvider,
                                                                         contextAndGateList,
                                                                         _currentContext,
                                                                         _displayOnDataCursor,
                                                                         _displayCurvedGateInSoundPath);
                            _gates.Add(newGateOverlay);
                        }
                    }
                    else if (gateOverlay != null)
                    {
                        gateOverlay.Dispose();
                        _gates.Remove(gateOverlay);
                    }
                }
            }

            // Observers are rewired after every update, so gates added to the group gain
            // enablement and configuration triggers.
            UpdateGatesObservers();
        }

        private bool CanDisplayGate(IGate gate)
        {
            // Example: a disabled gate is hidden whatever its id or configuration type.
            if (!gate.IsEnabled.Value)
            {
                return false;
            }

            // Gate 0 is hidden when the A-scan synchronization is Pulse, even when it is enabled.
            if (gate.ID == 0 && _group.FormationSettings.UltrasoundFormation.Value.AScanWindow.SourceSynchronization.Value == AScanSynchronizationType.Pulse)
            {
                return false;
            }

            // True-depth gates are hidden while the merged B-scan window is enabled, but only if
            // the constructor allowed this override.
            if (_canOverrideVisibilityForBScan && _group.MergedBScanWindow.IsEnabled && 
                gate.ConfigurationType.Value == GateConfigurationType.TrueDepth)
            {
                return false;
            }
            
            return true;
        }

        private ISynchronizedBusinessContextAndGateList GetContextAndGateList()
        {
            // The list is read from the current internal formation on each call, so it follows a
            // change of formation.
            return _group.InternalFormationSettings.GetInternalUltrasoundFormation().ContextsAndGates;
        }
        
        private void UpdateGatesObservers()
        {
	        // Every earlier trigger is disposed first, so each gate keeps exactly one trigger of
	        // each kind.
	        _gatesEnabledObservers.ForEach(observer => observer.Dispose());
	        _gatesEnabledObservers.Clear();

	        _gatesConfigurationObservers.ForEach(observer => observer.Dispose());
	        _gatesConfigurationObservers.Clear();
	      
	        IReadOnlyList<IGate> gates = _group.Gates;
            foreach (IGate gate in gates)
            {
                var gateEnabledObserver = PropertyChangeActionTriggerFactory
                    .CreateValueActionTrigger(gate.IsEnabled, OnGateEnabledChange);
                _gatesEnabledObservers.Add(gateEnabledObserver);
                
                var gateConfigurationObserver = PropertyChangeActionTriggerFactory
                    .CreateValueActionTrigger(gate.ConfigurationType, OnGateConfigurationTypeChange);
                _gatesConfigurationObservers.Add(gateConfigurationObserver);
            }

            // The handler is detached from the previous list before the current one is subscribed,
            // so a list fetched again gets at most one handler from this object.
            if (_synchronizedBusinessContextAndGateList != null)
            {
                _synchronizedBusinessContextAndGateList.GateCollectionChanged -= OnGateCollectionChanged;
            }

            _synchronizedBusinessContextAndGateList = GetContextAndGateList();
            _synchronizedBusinessContextAndGateList.GateCollectionChanged += OnGateCollectionChanged;
        }

        private void OnContextsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
           // Contexts changes are ignored while the group has no ultrasound formation, because
           // UpdateGates reads through it.
           if (_group.FormationSettings.UltrasoundFormation.Value != null)
           {
		      UpdateGates();
              // Called after UpdateGates so the A-scan triggers are created once the first context
              // exists, or replaced when contexts change.
              RegisterToAscanWindowEvents();
           }
        }

        /// <summary>
        /// Start and range changes share this handler, and the value is unused because all gates
        /// are recomputed.
        /// </summary>
        private void HandleAScanStartRangeChange(double aScanStartOrRange)
        {
            UpdateGates();
        }

        private void HandlePositioningProviderFormationChanged(object sender, EventArgs e)
        {
			UpdateGates();
		}

        private void HandleCurrentUnitSystemChange(Minoza.Model.Display.UnitSystem unitSystem)
        {
            UpdateGates();
        }
        
        private void HandleAScanSynchroValueChange(AScanSynchronizationType aScanSynchronizationType)
        {
            UpdateGates();
        }

        /// <summary>
        /// Enabling or disabling the merged B-scan window changes which true-depth gates
        /// CanDisplayGate allows.
        /// </summary>
        private void OnMergedBScanEnabledChanged(bool isMergedBScanEnabled)
        {
            UpdateGates();
        }
    }
}
