/*
 * Mirrors the configurators that callers fill in into the business core's data pipeline. Callers
 * fill keyed selectors of per-reading configurators, plus an alarms configurator.
 * ApplyConfiguration walks every selector into a fresh collection that holds one DataConfiguration
 * per pipeline frequency, attaching business configurations, cycle handlers and encoder settings,
 * and locks each selector as read only. It then hands the whole collection to the pipeline in one
 * call. Configurators report edits through OnConfigurationChanged, which either reapplies
 * everything or only drops the applied flag. The pipeline's DataCleared and TrackedContextChanged
 * events are forwarded to the registered clearables and handlers.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Id;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using Minoza.Model.Data;
using Minoza.Model.Inspection.Encoder.Preset;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Reading;
using EncoderPresetId = Minoza.Model.Setup.Enums.EncoderPresetId;

namespace Minoza.Model.Layout.Configuration {
  /// <summary>
  ///   Provides the means to configure the business pipeline by making
  ///   sensible defaults. It's responsibility is to mirror the configuration
  ///   from the datasource and encoder store into the business pipeline. To
  ///   do so, certain requirements are imposed:
  ///   - DataConfigurator are not nested. 
  ///   - DataConfigurator are not used concurrently. 
  /// </summary>
  internal sealed class BusinessPipelineConfigurator : IBusinessPipelineConfigurator, IDisposable {
    #region Private Attributes

    private readonly IBusinessCore _businessCore;
    /// <summary>
    /// Cached at construction so Dispose detaches from the same pipeline instance it subscribed to;
    /// most other methods reach the pipeline through _businessCore.DataPipeline instead.
    /// </summary>
    private readonly IDataPipeline _dataPipeline;
    /// <summary>
    /// Read only by TryAddAlarms; when false, no alarm configuration is ever added to the
    /// collection, whatever _alarms holds.
    /// </summary>
    private readonly bool _canAddAlarmsConfiguration;

    /// <summary>
    /// Each selector holds configurators by PipelineConfigurationKey, and ApplyConfiguration groups
    /// them by the key's PipelineFrequency, so configurators of different types with the same
    /// frequency end up in one shared DataConfiguration.
    /// </summary>
    private readonly ConfiguratorSelector<AScanFormationConfigurator> _aScanFormations;
    private readonly ConfiguratorSelector<MultiContextCScanDataConfigurator> _multiContextCScanData;
    private readonly ConfiguratorSelector<MultiContextCScanEnvelopeConfigurator> _multiContextEnvelopeCScanData;
    private readonly ConfiguratorSelector<SingleContextAScanConfigurator> _singleContextAScan;
    private readonly ConfiguratorSelector<SingleContextCScanDataConfigurator> _singleContextCScanData;
    private readonly ConfiguratorSelector<BoxGateDataConfigurator> _boxGateData;
    private readonly ConfiguratorSelector<TotalFocusingMethodEndScanDataConfigurator> _totalFocusingMethodEndScanData;
    private readonly ConfiguratorSelector<TotalFocusingMethodSideScanDataConfigurator> _totalFocusingMethodSideScanData;
    private readonly ConfiguratorSelector<TotalFocusingMethodTopScanDataConfigurator> _totalFocusingMethodTopScanData;
    private readonly ConfiguratorSelector<BScanDataConfigurator> _bScanDatas;
    private readonly ConfiguratorSelector<GateWindowConfigurator> _gateWindows;
    private readonly AlarmsConfigurator _alarms;
    /// <summary>
    /// One generator is shared by every single-context C-scan configurator the factory creates, so
    /// custom ids handed out across all groups come from a single range and do not repeat within
    /// it.
    /// </summary>
    private readonly IIdGenerator<UInt16> _customCScanDataIdGenerator = CreateCustomCScanDataIdGenerator();
    /// <summary>
    /// Receives every IClearableData given to AddClearable; its ClearData runs on each pipeline
    /// DataCleared event, and ClearConfiguration and Dispose also empty it.
    /// </summary>
    private readonly ClearableDataComposite _clearableData = new ClearableDataComposite();
    /// <summary>
    /// Plain list rather than an event, so ClearConfiguration can drop every subscriber at once;
    /// HandleTrackedContextChanged walks it in registration order.
    /// </summary>
    private readonly List<TrackedContextEventHandler> _trackedContextChangedHandlers = new List<TrackedContextEventHandler>();

    /// <summary>
    /// Multicast delegate built by RegisterEncoderDataHandler. It is chained onto data
    /// configurations only while ApplyConfiguration runs, so handlers registered later would never
    /// be attached, which is why registration is refused once applied.
    /// </summary>
    private BusinessCycleDataHandler _encoderDataHandler;
    /// <summary>
    /// Consulted by GetEncoderPreset every time an encoder configuration is filled, so the preset
    /// in effect at apply time is the one written into the pipeline.
    /// </summary>
    private readonly IEncoderPresets _encoderPresets;

    #endregion Private Attributes

    #region Public Properties

    /// <summary>
    ///   Gets whether the current configuration has been applied to the business core.
    /// </summary>
    public Boolean IsConfigurationApplied { get; private set; }

    #endregion Public Properties

    #region Constructors

    public BusinessPipelineConfigurator(IBusinessCore businessCore, IEncoderPresets encoderPresets, Boolean canAddAlarmsConfiguration = true) {
      if (businessCore == null) {
        throw new ArgumentNullException("businessCore");
      }

      _businessCore = businessCore;
      _dataPipeline = businessCore.DataPipeline;
      _canAddAlarmsConfiguration = canAddAlarmsConfiguration;
      // Only the multi-context C-scan, envelope, single-context A-scan, single-context C-scan and
      // box gate factories, plus the alarms configurator, receive OnConfigurationChanged. A-scan
      // formation, TFM, B-scan and gate window configurators get only their key, so their edits
      // never change IsConfigurationApplied through this callback.
      _aScanFormations = new ConfiguratorSelector<AScanFormationConfigurator>(key => new AScanFormationConfigurator(key));
      _multiContextCScanData = new ConfiguratorSelector<MultiContextCScanDataConfigurator>(key => new MultiContextCScanDataConfigurator(key, OnConfigurationChanged));
      _multiContextEnvelopeCScanData = new ConfiguratorSelector<MultiContextCScanEnvelopeConfigurator>(key => new MultiContextCScanEnvelopeConfigurator(key, OnConfigurationChanged));
      _singleContextAScan = new ConfiguratorSelector<SingleContextAScanConfigurator>(key => new SingleContextAScanConfigurator(key, OnConfigurationChanged));
      _singleContextCScanData = new ConfiguratorSelector<SingleContextCScanDataConfigurator>(key => new SingleContextCScanDataConfigurator(key, _customCScanDataIdGenerator, OnConfigurationChanged));
      _boxGateData = new ConfiguratorSelector<BoxGateDataConfigurator>(key => new BoxGateDataConfigurator(key, OnConfigurationChanged));
      _totalFocusingMethodEndScanData = new ConfiguratorSelector<TotalFocusingMethodEndScanDataConfigurator>(key => new TotalFocusingMethodEndScanDataConfigurator(key));
      _totalFocusingMethodSideScanData = new ConfiguratorSelector<TotalFocusingMethodSideScanDataConfigurator>(key => new TotalFocusingMethodSideScanDataConfigurator(key));
      _totalFocusingMethodTopScanData = new ConfiguratorSelector<TotalFocusingMethodTopScanDataConfigurator>(key => new TotalFocusingMethodTopScanDataConfigurator(key));
      _bScanDatas = new ConfiguratorSelector<BScanDataConfigurator>(key => new BScanDataConfigurator(key));
      _gateWindows = new ConfiguratorSelector<GateWindowConfigurator>(key => new GateWindowConfigurator(key));
      _alarms = new AlarmsConfigurator(OnConfigurationChanged);
      // Both subscriptions last for the object's lifetime and are removed in Dispose; they survive
      // ClearConfiguration, which only empties the lists they forward to.
      _dataPipeline.DataCleared += HandleBusinessPipelineDataCleared;
      _dataPipeline.TrackedContextChanged += HandleTrackedContextChanged;
      _encoderPresets = encoderPresets;
    }

    #endregion Constructors

    #region Public Methods

    /// <summary>
    /// Duplicates are allowed: adding the same handler twice makes it run twice per change, and one
    /// Unsubscribe call removes only one of the copies.
    /// </summary>
    public void SubscribeToContextTrackingChanges(TrackedContextEventHandler handler) {
      if (handler == null) {
        throw new ArgumentNullException("handler");
      }

      _trackedContextChangedHandlers.Add(handler);
    }

    public void UnsubscribeFromContextTrackingChanges(TrackedContextEventHandler handler) {
      if (handler == null) {
        throw new ArgumentNullException("handler");
      }

      _trackedContextChangedHandlers.Remove(handler);
    }

    /// <summary>
    /// Registration must happen before ApplyConfiguration, or after ClearReadOnlyFlags has reset
    /// the flag. Registering the same delegate twice chains it twice, so it then runs twice per
    /// cycle.
    /// </summary>
    public void RegisterEncoderDataHandler(BusinessCycleDataHandler dataHandler) {
      if (IsConfigurationApplied) {
        throw new InvalidOperationException("Cannot register an encoder data handler on an already applied configuration.");
      }

      // The null check runs before the combine, so a null argument throws and leaves the existing
      // chain untouched.
      _encoderDataHandler += dataHandler ?? throw new ArgumentNullException("dataHandler");
    }

    /// <summary>
    /// Only forwards to the pipeline; the caller owns the returned object and ends the scope by
    /// disposing it.
    /// </summary>
    public IDisposable GetPipelineConfigurationScope() {
      return _dataPipeline.GetScopeStopStarter();
    }

    /// <summary>
    /// Registered objects stay until ClearConfiguration or Dispose and have their data cleared on
    /// every DataCleared event in between.
    /// </summary>
    public void AddClearable(IClearableData clearableData) {
      clearableData.ThrowIfNull("clearableData");
      _clearableData.Add(clearableData);
    }

    /// <summary>
    ///   Clears the read only flags of all configuration matrices.
    /// </summary>
    public void ClearReadOnlyFlags() {
      // Each selector is unlocked and each of its configurators marked unapplied. The pipeline
      // itself is not touched and keeps running the last applied collection until
      // ApplyConfiguration or ClearConfiguration replaces it.
      _aScanFormations.IsReadOnly = false;
      foreach (var key in _aScanFormations.Keys) {
        _aScanFormations[key].IsConfigurationApplied = false;
      }

      _multiContextCScanData.IsReadOnly = false;
      foreach (var key in _multiContextCScanData.Keys) {
        _multiContextCScanData[key].IsConfigurationApplied = false;
      }

      _multiContextEnvelopeCScanData.IsReadOnly = false;
      foreach (var key in _multiContextEnvelopeCScanData.Keys) {
        _multiContextEnvelopeCScanData[key].IsConfigurationApplied = false;
      }

      _singleContextAScan.IsReadOnly = false;
      foreach (var key in _singleContextAScan.Keys) {
        _singleContextAScan[key].IsConfigurationApplied = false;
      }

      _singleContextCScanData.IsReadOnly = false;
      foreach (var key in _singleContextCScanData.Keys) {
        _singleContextCScanData[key].IsConfigurationApplied = false;
      }

      _boxGateData.IsReadOnly = false;
      foreach (var key in _boxGateData.Keys) {
        _boxGateData[key].IsConfigurationApplied = false;
      }

      _totalFocusingMethodEndScanData.IsReadOnly = false;
      foreach (var key in _totalFocusingMethodEndScanData.Keys) {
        _totalFocusingMethodEndScanData[key].IsConfigurationApplied = false;
      }

      _totalFocusingMethodSideScanData.IsReadOnly = false;
      foreach (var key in _totalFocusingMethodSideScanData.Keys) {
        _totalFocusingMethodSideScanData[key].IsConfigurationApplied = false;
      }

      _totalFocusingMethodTopScanData.IsReadOnly = false;
      foreach (var key in _totalFocusingMethodTopScanData.Keys) {
        _totalFocusingMethodTopScanData[key].IsConfigurationApplied = false;
      }

      _bScanDatas.IsReadOnly = false;
      foreach (var key in _bScanDatas.Keys) {
        _bScanDatas[key].IsConfigurationApplied = false;
      }

      _gateWindows.IsReadOnly = false;
      foreach (var key in _gateWindows.Keys) {
        _gateWindows[key].IsConfigurationApplied = false;
      }

      // Reset last; once false, OnConfigurationChanged ignores configurator callbacks and
      // RegisterEncoderDataHandler is allowed again.
      IsConfigurationApplied = false;
    }

    /// <summary>
    ///   Clears all configurations matrices removing data and removes all
    ///   contents of the business core configuration.
    /// </summary>
    public void ClearConfiguration() {
      // Runs first so that the selectors, left read only by ApplyConfiguration, are unlocked
      // before they are emptied.
      ClearReadOnlyFlags();

      _aScanFormations.Clear();
      _multiContextCScanData.Clear();
      _multiContextEnvelopeCScanData.Clear();
      _singleContextAScan.Clear();
      _singleContextCScanData.Clear();
      _boxGateData.Clear();
      _totalFocusingMethodEndScanData.Clear();
      _totalFocusingMethodSideScanData.Clear();
      _totalFocusingMethodTopScanData.Clear();
      _bScanDatas.Clear();
      _gateWindows.Clear();
      // Order matters: each clearable gets ClearData while it is still registered, and only then
      // is the list emptied, so nothing keeps stale data after a reset.
      _clearableData.ClearData();
      _clearableData.Clear();
      // Context tracking subscribers are dropped as well, so callers must subscribe again after a
      // clear.
      _trackedContextChangedHandlers.Clear();

      // An empty collection replaces the pipeline's configuration, so no configured data is
      // produced until the next ApplyConfiguration; IsConfigurationApplied stays false.
      var dataConfigurationCollection = _businessCore.DataPipeline.CreateDataConfigurationCollection();
      _businessCore.DataPipeline.SetConfigurationCollection(dataConfigurationCollection);
    }

    /// <summary>
    ///   Applies the configuration of all configurator matrices to the business core and
    ///   marks the matrices as read only.
    /// </summary>
    public void ApplyConfiguration() {
      // A fresh collection is built on every call; nothing from a previous apply is reused.
      // DataConfigurations appear in it only for frequencies that some configurator or step asks
      // for.
      var dataConfigurationCollection = _businessCore.DataPipeline.CreateDataConfigurationCollection();

      // Each selector is walked and then locked in turn. A selector already locked keeps that
      // state if a later step throws, while the flag on this object stays as it was.
      AddAScanFormations(dataConfigurationCollection);
      _aScanFormations.IsReadOnly = true;

      AddMultiContextCScanData(dataConfigurationCollection);
      _multiContextCScanData.IsReadOnly = true;

      AddMultiContextEnvelopeCScanData(dataConfigurationCollection);
      _multiContextEnvelopeCScanData.IsReadOnly = true;

      AddSingleContextAScans(dataConfigurationCollection);
      _singleContextAScan.IsReadOnly = true;

      AddSingleContextCScanData(dataConfigurationCollection);
      _singleContextCScanData.IsReadOnly = true;

      AddBoxGateData(dataConfigurationCollection);
      _boxGateData.IsReadOnly = true;

      AddTotalFocusingMethodEndScanData(dataConfigurationCollection);
      _totalFocusingMethodEndScanData.IsReadOnly = true;

      AddTotalFocusingMethodSideScanData(dataConfigurationCollection);
      _totalFocusingMethodSideScanData.IsReadOnly = true;

      AddTotalFocusingMethodTopScanData(dataConfigurationCollection);
      _totalFocusingMethodTopScanData.IsReadOnly = true;

      AddBScanData(dataConfigurationCollection);
      _bScanDatas.IsReadOnly = true;

      AddGateWindow(dataConfigurationCollection);
      _gateWindows.IsReadOnly = true;

      // Alarms go in after every selector, into the data configuration for
      // MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, which may already exist if
      // some configurator used that frequency.
      TryAddAlarms(dataConfigurationCollection);

      // Runs last, so AddAllEncodersReadings may find a DataConfiguration that an earlier step
      // already created at its frequency; in that case it only marks it as calibration and adds
      // identifiers.
      if (ForceProduceAllEncoderReadings) {
        AddAllEncodersReadings(dataConfigurationCollection);
      }

      // The clearable list is kept, so objects registered while configuring keep receiving
      // DataCleared notifications until ClearConfiguration clears and drops them.
      // The new collection replaces the one in the business core in a single call. Everything
      // before this line only fills a local collection, so an exception above leaves the pipeline
      // on its previous configuration.
      _businessCore.DataPipeline.SetConfigurationCollection(dataConfigurationCollection);
      // Set only after SetConfigurationCollection has returned, so OnConfigurationChanged starts
      // reacting only once the pipeline really holds this collection.
      IsConfigurationApplied = true;
    }

    #endregion Public Methods

    #region IBusinessPipelineConfigurator Interface

    /// <summary>
    /// Read only inside ApplyConfiguration; changing it takes effect on the next apply.
    /// </summary>
    public Boolean ForceProduceAllEncoderReadings { get; set; }

    /// <summary>
    /// The selectors are exposed under their interface types; the concrete fields stay private for
    /// the apply and clear loops.
    /// </summary>
    public IConfiguratorSelector<IAScanFormationConfigurator> AScanFormations => _aScanFormations;
    public IConfiguratorSelector<IMultiContextCScanDataConfigurator> MultiContextCScanData => _multiContextCScanData;
    public IConfiguratorSelector<IMultiContextCScanEnvelopeConfigurator> MultiContextEnvelopeCScanData => _multiContextEnvelopeCScanData;
    public IConfiguratorSelector<ISingleContextAScanConfigurator> SingleContextAScan => _singleContextAScan;
    public IConfiguratorSelector<ISingleContextCScanDataConfigurator> SingleContextCScanData => _singleContextCScanData;
    public IConfiguratorSelector<IBoxGateDataConfigurator> BoxGateData => _boxGateData;
    public IConfiguratorSelector<ITotalFocusingMethodEndScanDataConfigurator> TotalFocusingMethodEndScanData => _totalFocusingMethodEndScanData;
    public IConfiguratorSelector<ITotalFocusingMethodSideScanDataConfigurator> TotalFocusingMethodSideScanData => _totalFocusingMethodSideScanData;
    public IConfiguratorSelector<ITotalFocusingMethodTopScanDataConfigurator> TotalFocusingMethodTopScanData => _totalFocusingMethodTopScanData;
    public IConfiguratorSelector<IBScanDataConfigurator> BScanDatas => _bScanDatas;
    public IConfiguratorSelector<IGateWindowConfigurator> GateWindows => _gateWindows;
    public IAlarmsConfigurator Alarms => _alarms;

    /// <summary>
    ///   Unsubscribes from the pipeline, clears the registered data and disposes all configurator matrices.
    /// </summary>
    public void Dispose() {
      // Event handlers are detached first, so pipeline events raised during teardown no longer
      // reach this instance. The pipeline keeps whatever collection was last set.
      _dataPipeline.DataCleared -= HandleBusinessPipelineDataCleared;
      _dataPipeline.TrackedContextChanged -= HandleTrackedContextChanged;

      // Same order as ClearConfiguration: clear each registered object's data, then drop the
      // registrations.
      _clearableData.ClearData();
      _clearableData.Clear();

      _aScanFormations.Dispose();
      _multiContextCScanData.Dispose();
      _multiContextEnvelopeCScanData.Dispose();
      _singleContextAScan.Dispose();
      _singleContextCScanData.Dispose();
      _boxGateData.Dispose();
      _totalFocusingMethodEndScanData.Dispose();
      _totalFocusingMethodSideScanData.Dispose();
      _totalFocusingMethodTopScanData.Dispose();
      _bScanDatas.Dispose();
      _gateWindows.Dispose();
    }

    /// <summary>
    ///   Retrieves the configurator of the reading.
    /// </summary>
    /// <param name="groupId"> The group configured at its index </param>
    /// <returns> The configurator for this reading, or null if the configuration is applied and it does not exist </returns>
    public ISingleContextCScanDataConfigurator GetSingleContextCScanDataConfigurator(UInt32 groupId) {
      // The key combines MergedDataAcquisitionType.InspectionCalibration_UTSetup with the group
      // id, the same key GetReadingsConfigurator uses. Null is returned only after apply; before
      // it, the indexer is reached for any key.
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);

      if (IsConfigurationApplied && !SingleContextCScanData.ContainsKey(key)) {
        return null;
      }

      return SingleContextCScanData[key];
    }

    /// <summary>
    ///   Retrieves the configurator of the box gate reading.
    /// </summary>
    /// <param name="groupId"> The group configured at its index </param>
    /// <returns> The configurator for this box gate reading </returns>
    public IBoxGateDataConfigurator GetBoxGateDataConfigurator(UInt32 groupId) {
      // Unlike the C-scan getter there is no ContainsKey guard, so the indexer is reached whether
      // or not the configuration is applied.
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);
      return BoxGateData[key];
    }

    /// <summary>
    ///   Retrieves the reading configurator for the A-scan.
    /// </summary>
    /// <param name="groupId"> The group configurated at its index </param>
    /// <returns> The configurator for this A-scan </returns>
    public ISingleContextAScanConfigurator GetReadingAScanConfigurator(UInt32 groupId) {
      // Also unguarded, which is why SetCurrentContextId checks ContainsKey for this key before
      // calling it.
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);
      return SingleContextAScan[key];
    }

    /// <summary>
    ///   Deactivates the pipeline. This is useful when multiple configuration changes are set in a sequence. Call Activate() to reactivate the pipeline.
    /// </summary>
    public void DeactivatePipeline() {
      // The status check makes repeated calls harmless: only an activated pipeline is deactivated,
      // and any other status is left alone.
      if (_businessCore.DataPipeline.Status == PipelineStatus.Activated) {
        _businessCore.DataPipeline.Deactivate();
      }
    }

    /// <summary>
    ///   Activates the pipeline. This only has an effect if after calling Deactivate().
    /// </summary>
    public void ActivatePipeline() {
      // Only a pipeline in the Deactivated status is activated; any other status is left
      // unchanged.
      if (_businessCore.DataPipeline.Status == PipelineStatus.Deactivated) {
        _businessCore.DataPipeline.Activate();
      }
    }

    /// <summary>
    /// Routes one context id to every configurator that exists for the group. The private lookups
    /// return null for a missing key, so ?. skips absent readings. A-scans are looked up under two
    /// keys, the UTSetup key and the InspectionCalibration_UTSetup key, and the B-scan under the
    /// XScan key.
    /// </summary>
    public void SetCurrentContextId(UInt32 groupId, UInt32 contextId) {
      GetAscanConfigurator(groupId)?.SetContextSource(contextId);

      // Guarded because GetReadingAScanConfigurator uses the indexer without checking the key.
      if (SingleContextAScan.ContainsKey(PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId))) {
        GetReadingAScanConfigurator(groupId)?.SetContextSource(contextId);
      }

      // BusinessType.CScan
      GetReadingsConfigurator(groupId)?.SetContextSource(contextId);

      // BusinessType.CScan
      GetBoxGateReadingsConfigurator(groupId)?.SetContextSource(contextId);

      // BusinessType.BScan
      GetBscanConfigurator(groupId)?.SetContextSource(contextId);
    }

    /// <summary>
    /// A missing key is a no-op; the check uses the field and the removal the interface property,
    /// both the same selector.
    /// </summary>
    public void RemoveReadingAscanConfigurator(UInt32 groupId) {
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);

      if (_singleContextAScan.ContainsKey(key)) {
        SingleContextAScan.Remove(key);
      }
    }

    public Boolean HasSingleAScanReadingConfigured(UInt32 groupId) {
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);
      return (_singleContextAScan.ContainsKey(key));
    }

    #endregion IBusinessPipelineConfigurator Interface

    #region Private Methods

    /// <summary>
    /// Callback handed to configurators. While nothing is applied it does nothing. With forceApply
    /// it rebuilds the whole collection from every selector, not just the one that changed.
    /// Otherwise it only clears the flag, and the pipeline keeps running the old collection until
    /// the next ApplyConfiguration.
    /// </summary>
    private void OnConfigurationChanged(Boolean forceApply) {
      if (!IsConfigurationApplied)
        return;

      if (forceApply) {
        ApplyConfiguration();
      } else {
        IsConfigurationApplied = false;
      }
    }

    /// <summary>
    /// Uses MergedDataAcquisitionType.UTSetup, unlike the public A-scan getter, so the two methods
    /// reach different entries of the same selector.
    /// </summary>
    private ISingleContextAScanConfigurator GetAscanConfigurator(UInt32 groupId) {
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.UTSetup, groupId);
      return SingleContextAScan.ContainsKey(key) ? SingleContextAScan[key] : null;
    }

    // BusinessType.CScan
    private ISingleContextCScanDataConfigurator GetReadingsConfigurator(UInt32 groupId) {
      // Returns null instead of reaching the indexer, so SetCurrentContextId can skip groups
      // without C-scan data.
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);
      return SingleContextCScanData.ContainsKey(key) ? SingleContextCScanData[key] : null;
    }

    private IBoxGateDataConfigurator GetBoxGateReadingsConfigurator(UInt32 groupId) {
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup, groupId);
      return BoxGateData.ContainsKey(key) ? BoxGateData[key] : null;
    }

    // BusinessType.BScan
    private IBScanDataConfigurator GetBscanConfigurator(UInt32 groupId) {
      // B-scans are keyed with InspectionCalibration_UTSetup_XScan, so a group's B-scan and C-scan
      // configurators never share a key.
      var key = PipelineConfigurationKey.Create(MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan, groupId);
      return BScanDatas.ContainsKey(key) ? BScanDatas[key] : null;
    }

    /// <summary>
    /// For each A-scan formation it adds the business configuration to the frequency's data
    /// configuration, chains the configurator's handler, and fills the encoder settings. It then
    /// copies back the GroupDataID that the business configuration carries and marks the
    /// configurator applied.
    /// </summary>
    private void AddAScanFormations(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _aScanFormations.Keys) {
        var configurator = _aScanFormations[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.AScanFormations.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;
        AddEncoderConfiguration(dataConfiguration);

        configurator.SetGroupDataId(configurator.BusinessConfiguration.GroupDataID);

        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// The group data id is the first entry of SourceContextGroupsIds, cast to Int32, so each
    /// configuration is expected to name at least one source group.
    /// </summary>
    private void AddMultiContextCScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _multiContextCScanData.Keys) {
        var configurator = _multiContextCScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.MultiContextCScanDatas.Add(configurator.BusinessConfiguration);

        AddEncoderConfiguration(dataConfiguration);

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.SourceContextGroupsIds[0]);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Same pattern as A-scan formations, adding to the envelope list and taking the group data id
    /// from GroupDataID.
    /// </summary>
    private void AddMultiContextEnvelopeCScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _multiContextEnvelopeCScanData.Keys) {
        var configurator = _multiContextEnvelopeCScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.MultiContextEnvelopeCScanDatas.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        configurator.SetGroupDataId(configurator.BusinessConfiguration.GroupDataID);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Each single-context A-scan gets its business configuration added and its handler chained,
    /// and its group data id is read back from GroupDataID.
    /// </summary>
    private void AddSingleContextAScans(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _singleContextAScan.Keys) {
        var configurator = _singleContextAScan[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.SingleContextAScans.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        configurator.SetGroupDataId(configurator.BusinessConfiguration.GroupDataID);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// A configurator with zero configurations is kept out of the business list, but its handler is
    /// still chained and its encoder settings filled. The set tracks which data configurations
    /// already carry the encoder handler.
    /// </summary>
    private void AddSingleContextCScanData(IDataConfigurationCollection configurationCollection) {
      var encoderHandledConfigurations = new HashSet<DataConfiguration>();
      foreach (var key in _singleContextCScanData.Keys) {
        var configurator = _singleContextCScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        
        if (configurator.BusinessConfiguration.Configurations.Count != 0) {
          dataConfiguration.SingleContextCScanDatas.Add(configurator.BusinessConfiguration);
        }

        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        AddEncoderConfiguration(dataConfiguration);

        // The encoder handler is chained onto every configuration that holds single-context C-scan
        // data. If two such configurators share a frequency, it is chained only once.
        if (_encoderDataHandler != null && encoderHandledConfigurations.Add(dataConfiguration)) {
          dataConfiguration.CycleHandler += _encoderDataHandler;
        }

        // The group data id comes from the source's ContextGroupIndex, the same field box gate
        // data uses below.
        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.Source.ContextGroupIndex);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Box gate configurators are added with their handler, and the group data id is taken from
    /// Source.ContextGroupIndex.
    /// </summary>
    private void AddBoxGateData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _boxGateData.Keys) {
        var configurator = _boxGateData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.BoxGateDatas.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.Source.ContextGroupIndex);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Encoder settings are filled before the business configuration is added here, while the side
    /// and top scan methods fill them after; the group data id is the first entry of
    /// SourceContextGroups.
    /// </summary>
    private void AddTotalFocusingMethodEndScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _totalFocusingMethodEndScanData.Keys) {
        var configurator = _totalFocusingMethodEndScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);

        AddEncoderConfiguration(dataConfiguration);
        dataConfiguration.TotalFocusingMethodEndScanDatas.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.SourceContextGroups[0]);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Side scans add the business configuration and encoder settings but chain no cycle handler;
    /// the group id is again the first entry of SourceContextGroups.
    /// </summary>
    private void AddTotalFocusingMethodSideScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _totalFocusingMethodSideScanData.Keys) {
        var configurator = _totalFocusingMethodSideScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.TotalFocusingMethodSideScanDatas.Add(configurator.BusinessConfiguration);

        AddEncoderConfiguration(dataConfiguration);

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.SourceContextGroups[0]);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Top scans follow the side scan pattern: no handler is chained, and the group data id is the
    /// first SourceContextGroups entry.
    /// </summary>
    private void AddTotalFocusingMethodTopScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _totalFocusingMethodTopScanData.Keys) {
        var configurator = _totalFocusingMethodTopScanData[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.TotalFocusingMethodTopScanDatas.Add(configurator.BusinessConfiguration);

        AddEncoderConfiguration(dataConfiguration);

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.SourceContextGroups[0]);
        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// The B-scan group data id comes from ContextGroupId on the business configuration, cast to
    /// Int32.
    /// </summary>
    private void AddBScanData(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _bScanDatas.Keys) {
        var configurator = _bScanDatas[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.BScans.Add(configurator.BusinessConfiguration);

        AddEncoderConfiguration(dataConfiguration);

        configurator.SetGroupDataId((Int32)configurator.BusinessConfiguration.ContextGroupId);

        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Gate windows add the business configuration, chain the handler and take GroupDataID, without
    /// touching encoder settings.
    /// </summary>
    private void AddGateWindow(IDataConfigurationCollection configurationCollection) {
      foreach (var key in _gateWindows.Keys) {
        var configurator = _gateWindows[key];
        var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, key.PipelineFrequency);
        dataConfiguration.GateWindows.Add(configurator.BusinessConfiguration);
        dataConfiguration.CycleHandler += configurator.CombinedDataHandler;

        configurator.SetGroupDataId(configurator.BusinessConfiguration.GroupDataID);

        configurator.IsConfigurationApplied = true;
      }
    }

    /// <summary>
    /// Even with no alarm configurations, the data configuration at this frequency is created when
    /// absent, because GetOrCreateDataConfiguration runs before AddRange.
    /// </summary>
    private void TryAddAlarms(IDataConfigurationCollection configurationCollection) {
      if (!_canAddAlarmsConfiguration) {
        return;
      }

      var dataConfiguration = GetOrCreateDataConfiguration(configurationCollection, MergedDataAcquisitionType.InspectionCalibration_UTSetup_XScan);
      dataConfiguration.AlarmConfigurations.AddRange(_alarms.BusinessConfigurations);
    }

    /// <summary>
    /// Called once per configurator, so a data configuration shared by several configurators at one
    /// frequency is filled several times. Encoding and DataArea are rewritten with the same core
    /// values, and AddInspectionEncoders and the preset id are applied again each time.
    /// </summary>
    private void AddEncoderConfiguration(DataConfiguration dataConfiguration) {
      dataConfiguration.EncoderConfiguration.Encoding = _businessCore.Encoding;
      dataConfiguration.EncoderConfiguration.DataArea = _businessCore.DataArea;
      dataConfiguration.EncoderConfiguration.AddInspectionEncoders();
      dataConfiguration.EncoderConfiguration.EncoderPresetId = GetEncoderPreset();
    }

    /// <summary>
    /// The current preset wins; only when it is null does the default preset's identifier go into
    /// the configuration.
    /// </summary>
    private EncoderPresetId GetEncoderPreset()
    {
      return _encoderPresets.CurrentPreset == null ? _encoderPresets.DefaultPreset.Identifier : _encoderPresets.CurrentPreset.Identifier;
    }

    /// <summary>
    /// Raised by the pipeline. It clears the data of objects registered since the last
    /// ClearConfiguration, but keeps them registered.
    /// </summary>
    private void HandleBusinessPipelineDataCleared(Object sender, EventArgs e) {
      _clearableData.ClearData();
    }

    /// <summary>
    /// The list is enumerated directly, so a handler must not subscribe or unsubscribe from inside
    /// its own call. An exception from one handler stops the handlers after it.
    /// </summary>
    private void HandleTrackedContextChanged(UInt32 trackedContextId) {
      foreach (var eventHandler in _trackedContextChangedHandlers) {
        eventHandler.Invoke(trackedContextId);
      }
    }

    /// <summary>
    /// The InspectionCalibration_UTSetup configuration is always marked as a calibration encoder,
    /// whether new or reused. Every encoder key in the core's encoding is then added as an
    /// identifier, so all encoders produce readings.
    /// </summary>
    private void AddAllEncodersReadings(IDataConfigurationCollection destination) {
      var dataConfIsNew = false;
      var dataConfiguration = GetOrCreateDataConfiguration(destination, MergedDataAcquisitionType.InspectionCalibration_UTSetup, out dataConfIsNew);
      dataConfiguration.EncoderConfiguration.IsCalibrationEncoder = true;

      if (dataConfIsNew) {
        // First time, add the ability to produce and process encoder readings
        dataConfiguration.EncoderConfiguration.DataArea = _businessCore.DataArea;
        dataConfiguration.EncoderConfiguration.Encoding = _businessCore.Encoding;
        // Only on a new configuration is the encoder handler chained here. A reused one may
        // already carry it from AddSingleContextCScanData, and chaining it again would run it
        // twice per cycle.
        dataConfiguration.CycleHandler += _encoderDataHandler;
      }

      foreach (var identifier in _businessCore.Encoding.Encoders.Keys) {
        dataConfiguration.EncoderConfiguration.AddIdentifier(identifier);
      }
    }

    /// <summary>
    /// Custom ids span from the number of ReadingType values up to UInt16.MaxValue. For example, if
    /// ReadingType had 12 values, the first id handed out would be 12, above every id that
    /// ReadingType can use when its values run from 0.
    /// </summary>
    private static IIdGenerator<UInt16> CreateCustomCScanDataIdGenerator() {
      UInt16 lastId = UInt16.MaxValue;

      var idGenerator = new IdGenerator<UInt16>(
          (UInt16)Enum.GetValues(typeof(ReadingType)).Length, // start at the end of the pre-defined available ID range to avoid conflicts.
          lastId,
          IdGenerator<UInt16>.UshortIncrementHandler);

      return idGenerator;
    }

    #endregion Private Methods

    #region Internal Methods

    /// <summary>
    ///   Gets or creates a DataConfiguration for a specific frequency from a
    ///   specific configuration collection.
    /// </summary>
    /// <param name="configurationCollection"> The harness to use to look for the configuration </param>
    /// <param name="frequency"> The frequency of the data configuration to look for </param>
    /// <returns> The DataConfiguration! </returns>
    private static DataConfiguration GetOrCreateDataConfiguration(IDataConfigurationCollection configurationCollection, UInt32 frequency) {
      // Convenience overload for callers that do not care whether the configuration was just
      // created.
      return GetOrCreateDataConfiguration(configurationCollection, frequency, out var _);
    }

    /// <summary>
    /// The collection is keyed by frequency. A new DataConfiguration is stored immediately with
    /// CycleFrequencyInHertz set, so every later call with the same frequency in this apply returns
    /// that same instance.
    /// </summary>
    private static DataConfiguration GetOrCreateDataConfiguration(IDataConfigurationCollection configurationCollection, UInt32 frequency, out Boolean created) {
      if (!configurationCollection.TryGet(frequency, out DataConfiguration dataConfiguration)) {
        dataConfiguration = new DataConfiguration {
          CycleFrequencyInHertz = frequency,
        };
        configurationCollection.Add(dataConfiguration);
        created = true;
      } else {
        created = false;
      }

      return dataConfiguration;
    }

    #endregion Internal Methods

    /// <summary>
    /// Matches the signature of OnConfigurationChanged; forceApply chooses between reapplying at
    /// once and only clearing the applied flag.
    /// </summary>
    internal delegate void ConfigurationChangedDelegate(Boolean forceApply);
  }
}
