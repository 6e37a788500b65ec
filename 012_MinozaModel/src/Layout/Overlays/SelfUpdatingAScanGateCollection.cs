/*
 * Keeps a set of A-scan layout gates in step with the enabled gates of one group's current
 * formation, with matching start, end and threshold markers on an ultrasound and an amplitude
 * display axis. Construction calls StartObserving, which stores the group, axes and firing
 * context, watches formation type and A-scan synchronization, and then runs UpdateGates.
 * UpdateGates is the central rebuild: it drops every per-gate subscription, wraps each enabled
 * gate, passes the wrappers to the base collection and rebuilds all markers. A change to one
 * gate's values or to either axis only moves that gate's markers. Gate-collection, formation or
 * synchronization changes rebuild everything, and StopObserving (also run from Dispose)
 * unsubscribes.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Utilities;

using Minoza.Model.Display.Colors;
using Minoza.Model.Tool;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using IGate = Minoza.Model.UltrasoundTechnology.Gate.IGate;
using IAxis = Minoza.Model.Layout.Axes.IAxis;

namespace Minoza.Model.Layout.Overlays
{
  internal class SelfUpdatingAScanGateCollection : LayoutGateCollection<GateID>
  {
    /// <summary>
    /// The firing context taken from the group's context selector; it is passed into every
    /// AScanLayoutGate created here.
    /// </summary>
    private IReadOnlyValueProperty<IContext> _currentContext;

    private IGroup _targetGroup;
    /// <summary>
    /// The ultrasound axis receives the start and end markers and the amplitude axis the threshold
    /// markers; their ReferenceAxis values are what the layout gates are built on.
    /// </summary>
    private IInternalDisplayAxis _ultrasoundDisplayAxis;
    private IInternalDisplayAxis _amplitudeDisplayAxis;
    private PropertyChangeActionTrigger _formationTypeChangeObserver;
    private PropertyChangeActionTrigger _ascanSynchronizationTypeChangeObserver;
    /// <summary>
    /// Remembered so the handler can be removed from this same instance before a different
    /// collection is subscribed to.
    /// </summary>
    private INotifyCollectionChanged _observedGatesCollection;
    /// <summary>
    /// Eight triggers per enabled gate, created in CreateObservableGate and disposed on every
    /// rebuild by ClearGateObservers.
    /// </summary>
    private readonly List<PropertyChangeActionTrigger> _gateObservers = new List<PropertyChangeActionTrigger>();

    /// <summary>
    /// Keyed by layout gate Id and filled only for gates that are not synchronized;
    /// HandleGateChanged checks only this dictionary and assumes the other two hold the same keys.
    /// </summary>
    private readonly Dictionary<int, AxisIndicator> _startIndicators = new Dictionary<int, AxisIndicator>();
    private readonly Dictionary<int, AxisIndicator> _endIndicators = new Dictionary<int, AxisIndicator>();
    private readonly Dictionary<int, AxisIndicator> _thresholdIndicators = new Dictionary<int, AxisIndicator>();
    /// <summary>
    /// Three unsubscribe actions per internal gate; ClearGateObservers runs them and then empties
    /// the list.
    /// </summary>
    private readonly List<Action> _gateEventDisposables = new List<Action>();

    public event EventHandler SynchronizationTypeChanged;
    /// <summary>
    /// A public delegate field, invoked whenever an observed gate raises IsEnabledChanged; it does
    /// not cause a rebuild by itself.
    /// </summary>
    public Action IsEnabledChanged;

    /// <summary>
    /// Reads the ultrasound correction type from the A-scan window of whichever formation settings
    /// match the current type; Linear, LinearAtZero and CouplingCheck all use the Linear settings.
    /// It is read again each time a layout gate is created.
    /// </summary>
    private UltrasoundCorrectionType UltrasoundCorrectionAccessor
    {
      get
      {
        IFormationSettings formationSettings = _targetGroup.FormationSettings;

        switch (formationSettings.Type.Value)
        {
          case FormationType.Conventional: return formationSettings.Conventional.Value.AScanWindow.UltrasoundCorrectionType.Value;
          case FormationType.Linear: return formationSettings.Linear.Value.AScanWindow.UltrasoundCorrectionType.Value;
          case FormationType.LinearAtZero: return formationSettings.Linear.Value.AScanWindow.UltrasoundCorrectionType.Value;
          case FormationType.CouplingCheck: return formationSettings.Linear.Value.AScanWindow.UltrasoundCorrectionType.Value;
          case FormationType.Custom: return formationSettings.Custom.Value.AScanWindow.UltrasoundCorrectionType.Value;
          case FormationType.Compound: return formationSettings.Compound.Value.AScanWindow.UltrasoundCorrectionType.Value;
          // Sectorial and any type not listed fall here.
          default://FormationType.Sectorial
            return formationSettings.Sectorial.Value.AScanWindow.UltrasoundCorrectionType.Value;
        }
      }
    }

    /// <summary>
    /// Uses the same type-to-settings mapping as UltrasoundCorrectionAccessor; UpdateGates reads
    /// ByGroupGates from the result only after ruling out TotalFocusingMethod.
    /// </summary>
    private ICScanGateAccessor CScanGateAccessor
    {
      get
      {
        IFormationSettings formationSettings = _targetGroup.FormationSettings;

        switch (formationSettings.Type.Value)
        {
          case FormationType.Conventional: return formationSettings.Conventional.Value.CScanGateAccessor;
          case FormationType.Linear: return formationSettings.Linear.Value.CScanGateAccessor;
          case FormationType.LinearAtZero: return formationSettings.Linear.Value.CScanGateAccessor;
          case FormationType.CouplingCheck: return formationSettings.Linear.Value.CScanGateAccessor;
          case FormationType.Custom: return formationSettings.Custom.Value.CScanGateAccessor;
          case FormationType.Compound: return formationSettings.Compound.Value.CScanGateAccessor;
          default://FormationType.Sectorial
            return formationSettings.Sectorial.Value.CScanGateAccessor;
        }
      }
    }

    public SelfUpdatingAScanGateCollection(IGroup targetGroup, IInternalDisplayAxis ultrasoundDisplayAxis, IInternalDisplayAxis amplitudeDisplayAxis)
    {
      // Only the group is checked here; the context and both axes are checked inside
      // StartObserving.
      if (targetGroup == null) throw new ArgumentNullException("targetGroup");

      StartObserving(targetGroup, ultrasoundDisplayAxis, amplitudeDisplayAxis);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        StopObserving();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Fields are not cleared, so StartObserving can subscribe again afterwards; removing a handler
    /// that is no longer attached does nothing.
    /// </summary>
    public void StopObserving()
    {
      ClearGateObservers();

      if (_observedGatesCollection != null)
      {
        _observedGatesCollection.CollectionChanged -= HandleGatesCollectionChange;
      }
      _formationTypeChangeObserver?.Dispose();
      _ascanSynchronizationTypeChangeObserver?.Dispose();
    }

    /// <summary>
    /// The context and axes must be stored before UpdateGates runs, because CreateObservableGate
    /// and UpdateGateIndicators read them.
    /// </summary>
    public void StartObserving(IGroup targetGroup, IInternalDisplayAxis ultrasoundDisplayAxis, IInternalDisplayAxis amplitudeDisplayAxis)
    {
      _targetGroup = targetGroup;

      var currentContext = targetGroup.FormationSettings.Contexts.Value.ContextSelector.CurrentFiringContext;
      _currentContext = currentContext ?? throw new ArgumentNullException(nameof(currentContext));

      _ultrasoundDisplayAxis = ultrasoundDisplayAxis ?? throw new ArgumentNullException("ultrasoundDisplayAxis");
      _amplitudeDisplayAxis = amplitudeDisplayAxis ?? throw new ArgumentNullException("amplitudeDisplayAxis");

      UpdateFormationTypeObserver();
      UpdateAscanSynchronizationTypeObserver();

      UpdateGates();
    }

    private void UpdateGates()
    {
      // Clearing first ensures that a rebuild leaves no subscriptions on gates from the previous
      // set.
      ClearGateObservers();

      var currentGroup = _targetGroup;
      // For TotalFocusingMethod, only the observers are cleared; the existing layout gates and
      // markers stay as they were.
      if (currentGroup != null && currentGroup.FormationSettings.Type.Value != FormationType.TotalFocusingMethod)
      {
        var groupCScanGateCollection = CScanGateAccessor.ByGroupGates;
        UpdateCurrentGroupGates(groupCScanGateCollection);

        UpdateGateIndicators();
      }
    }

    private void UpdateCurrentGroupGates(ICScanGateCollection<GateID> groupGates)
    {
      // Events are subscribed on every gate, including disabled ones, so a disabled gate that
      // becomes enabled can trigger a rebuild through UpdateGateCycleHandler.
      StartObservingGates(groupGates.Values);

      // Only enabled gates become layout gates, keyed by their GateID.
      var observableGates =
        groupGates.
          Where(pair => pair.Value.IsEnabled.Value).
          ToDictionary(pair => pair.Key, pair => CreateObservableGate(pair.Value));
      IGate selectedGate = groupGates.Selector.Value;

      SwapAndUpdateObservers(groupGates, observableGates, selectedGate);
    }

    private void StartObservingGates(IEnumerable<IGate> gates)
    {
      foreach (var gate in gates)
      {
        // Gates that are not IInternalGate are still wrapped when enabled, but they raise no
        // events here.
        if (gate is IInternalGate internalGate)
        {
          internalGate.SynchronizationTypeChanged += GateSynchronizationChanged;
          internalGate.IsEnabledChanged += IsEnabledGateChanged;
          internalGate.UpdateGateCycleHandler += UpdateGateCycleHandler;
          _gateEventDisposables.Add(() => internalGate.SynchronizationTypeChanged -= GateSynchronizationChanged);
          _gateEventDisposables.Add(() => internalGate.UpdateGateCycleHandler -= UpdateGateCycleHandler);
          _gateEventDisposables.Add(() => internalGate.IsEnabledChanged -= IsEnabledGateChanged);
        }
      }
    }

    private void SwapAndUpdateObservers(INotifyCollectionChanged gateNotifyCollectionChanged, IDictionary<GateID, IValueProperty<Data.IGate>> gates, IGate selectedGate)
    {
      // The new dictionary goes to the base collection before the selection is restored.
      Swap(gates);

      if (selectedGate != null)
      {
        SetSelected((GateID)selectedGate.ID);
      }

      UpdateGatesCollectionObserver(gateNotifyCollectionChanged);
    }

    private void UpdateGatesCollectionObserver(INotifyCollectionChanged observableGatesCollection)
    {
      // UpdateGates runs on every collection change, so without this removal the same handler
      // would be attached again on each rebuild.
      if (_observedGatesCollection != null)
      {
        _observedGatesCollection.CollectionChanged -= HandleGatesCollectionChange;
      }

      _observedGatesCollection = observableGatesCollection;
      _observedGatesCollection.CollectionChanged += HandleGatesCollectionChange;
    }

    private void ClearGateObservers()
    {
      _gateObservers.ForEach(observer => observer.Dispose());
      _gateObservers.Clear();
      foreach (var action in _gateEventDisposables)
      {
        action();
      }
      _gateEventDisposables.Clear();
    }

    private void UpdateFormationTypeObserver()
    {
      // Disposing the old trigger first stops a repeated StartObserving from leaving an earlier
      // trigger firing.
      _formationTypeChangeObserver?.Dispose();
      _formationTypeChangeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_targetGroup.FormationSettings.Type, HandleFormationTypeChange);
    }

    private void UpdateAscanSynchronizationTypeObserver()
    {
      _ascanSynchronizationTypeChangeObserver?.Dispose();
      if (_targetGroup != null)
      {
        _ascanSynchronizationTypeChangeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_targetGroup.AScanSynchronization, HandleAscanSynchronizationTypeChange);
      }
    }

    /// <summary>
    /// Rebuilds every marker from the current layout gates, for example a gate with start 10, width
    /// 5 and threshold 40 gets ultrasound markers at 10 and 15 and an amplitude marker at 40.
    /// </summary>
    private void UpdateGateIndicators()
    {
      List<AxisIndicator> startAndEndIndicators = new List<AxisIndicator>();
      List<AxisIndicator> thresholdIndicators = new List<AxisIndicator>();

      _startIndicators.Clear();
      _endIndicators.Clear();
      _thresholdIndicators.Clear();

      foreach (var layoutGate in Gates.Values)
      {
        // Synchronized gates get no markers and no dictionary entries, so HandleGateChanged skips
        // them.
        if (!layoutGate.Value.IsSynchronized)
        {
          double synchronizedStart = GetAscanSynchronizedGateStart(layoutGate.Value);

          AxisIndicator start = new AxisIndicator(layoutGate.Color) { Position = { Value = synchronizedStart } };
          startAndEndIndicators.Add(start);
          // Dictionary.Add throws if two layout gates share an Id.
          _startIndicators.Add(layoutGate.Value.Id, start);

          AxisIndicator end = new AxisIndicator(layoutGate.Color) { Position = { Value = synchronizedStart + layoutGate.Value.AbsoluteWidth } };
          startAndEndIndicators.Add(end);
          _endIndicators.Add(layoutGate.Value.Id, end);

          AxisIndicator threshold = new AxisIndicator(layoutGate.Color) { Position = { Value = layoutGate.Value.AbsoluteThreshold } };
          thresholdIndicators.Add(threshold);
          _thresholdIndicators.Add(layoutGate.Value.Id, threshold);
        }
      }
      // Each axis receives its complete new marker list in a single call.
      _ultrasoundDisplayAxis.InternalElements.SwapIndicators(startAndEndIndicators);
      _amplitudeDisplayAxis.InternalElements.SwapIndicators(thresholdIndicators);
    }

    private void UpdateGateChanged(IGate gateValue, bool isEnabled)
    {
      // Enabling needs a full rebuild to create the layout gate and its markers; disabling takes
      // the gate out of the layout set and rebuilds the markers from the remaining gates.
      if (isEnabled)
      {
        UpdateGates();
      }
      else
      {
        // Only the layout gate is removed; its property triggers stay attached until the next
        // rebuild.
        Gates.Remove((GateID)(int)gateValue.ID);
        UpdateGateIndicators();
      }
    }

    private void GateSynchronizationChanged(object sender, EventArgs e)
    {
      // If the sender is not an IGate, the event is forwarded with a null sender.
      var synchronizedGate = sender as IGate;
      UpdateGates();
      SynchronizationTypeChanged?.Invoke(synchronizedGate, EventArgs.Empty);
    }

    private void IsEnabledGateChanged()
    {
      IsEnabledChanged?.Invoke();
    }

    /// <summary>
    /// Raised by a gate with itself as the argument; the gate's current IsEnabled value decides
    /// between a full rebuild and removal.
    /// </summary>
    void UpdateGateCycleHandler(IGate gate)
    {
      UpdateGateChanged(gate, gate.IsEnabled.Value);
    }

    /// <summary>
    /// The AScanLayoutGate captures the correction type and synchronization value current at
    /// creation, so changes to those values are picked up only by rebuilding. The wrapper's getter
    /// and setter share the captured local, and it takes its color from the gate's start property.
    /// </summary>
    private IValueProperty<Data.IGate> CreateObservableGate(IGate gate)
    {
      IAxis ultrasoundAxis = _ultrasoundDisplayAxis.ReferenceAxis;
      IAxis amplitudeAxis = _amplitudeDisplayAxis.ReferenceAxis;

      Data.IGate currentLayoutGate = new AScanLayoutGate(gate, ultrasoundAxis, amplitudeAxis, _currentContext, UltrasoundCorrectionAccessor, _targetGroup.AScanSynchronization.Value);
      var observableGate = new SimpleValueProperty<Data.IGate>(() => currentLayoutGate, value => currentLayoutGate = value, () => false, default(UnitType), gate.Start.Color, null);

      // All eight triggers ignore their new value and refresh the same wrapper; axis start and
      // range are included so the markers are recomputed when an axis moves.
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(gate.Start, start => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(gate.Width, start => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(gate.Threshold, start => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(ultrasoundAxis.Start, start => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(ultrasoundAxis.Range, range => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(amplitudeAxis.Start, start => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(amplitudeAxis.Range, range => HandleGateChanged(observableGate)));
      _gateObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(gate.IsEditing, edition => HandleGateChanged(observableGate)));

      return observableGate;
    }

    /// <summary>
    /// This handler and the two below ignore their arguments and rebuild in full.
    /// </summary>
    void HandleFormationTypeChange(FormationType formationType)
    {
      UpdateGates();
    }

    void HandleAscanSynchronizationTypeChange(AScanSynchronizationType type)
    {
      UpdateGates();
    }

    void HandleGatesCollectionChange(object sender, NotifyCollectionChangedEventArgs e)
    {
      UpdateGates();
    }
    private void HandleGateChanged(SimpleValueProperty<Data.IGate> observableGateValue)
    {
      // Gates without markers (synchronized ones) skip the repositioning.
      if (_startIndicators.ContainsKey(observableGateValue.Value.Id))
      {
        double synchronizedStart = GetAscanSynchronizedGateStart(observableGateValue.Value);
        _startIndicators[observableGateValue.Value.Id].Position.Value = synchronizedStart;
        _endIndicators[observableGateValue.Value.Id].Position.Value = synchronizedStart + observableGateValue.Value.AbsoluteWidth;
        _thresholdIndicators[observableGateValue.Value.Id].Position.Value = observableGateValue.Value.AbsoluteThreshold;
      }
      // Listeners of the wrapper are notified whether or not markers were moved.
      observableGateValue.NotifyValuePropertyChanged();
    }

    private double GetAscanSynchronizedGateStart(Data.IGate gate)
    {
      // Gate Id 0 under GateICrossing synchronization is centred on zero, so a width of 6 puts its
      // start at -3 and its end marker at +3; every other gate uses AbsoluteStart.
      return (gate.Id == 0 && _targetGroup.AScanSynchronization.Value == AScanSynchronizationType.GateICrossing) ? gate.AbsoluteWidth * -0.5 : gate.AbsoluteStart;
    }
  }
}
