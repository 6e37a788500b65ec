/*
 * Gathers the business pipeline's configurators: eleven selectors keyed by frequency and group for
 * A-scan, C-scan, envelope, box gate, total focusing method, B-scan and gate window setups, one
 * alarms configurator, and lookups by group id. It also drives the pipeline as a whole: context
 * tracking subscriptions, encoder data handlers, clearable registration, clearing and applying the
 * configuration, and activating or deactivating the pipeline.
 */
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using Minoza.BusinessCore.Pipeline;
using static Minoza.BusinessCore.Pipeline.DataConfiguration;
using System;

namespace Minoza.Model.Layout.Configuration
{
    internal interface IBusinessPipelineConfigurator
    {
        Boolean IsConfigurationApplied { get; }

        IConfiguratorSelector<IAScanFormationConfigurator> AScanFormations { get; }

        IConfiguratorSelector<IMultiContextCScanDataConfigurator> MultiContextCScanData { get; }

        IConfiguratorSelector<IMultiContextCScanEnvelopeConfigurator> MultiContextEnvelopeCScanData { get; }

        IConfiguratorSelector<ISingleContextAScanConfigurator> SingleContextAScan { get; }

        IConfiguratorSelector<ISingleContextCScanDataConfigurator> SingleContextCScanData { get; }

        IConfiguratorSelector<IBoxGateDataConfigurator> BoxGateData { get; }

        IConfiguratorSelector<ITotalFocusingMethodEndScanDataConfigurator> TotalFocusingMethodEndScanData { get; }

        IConfiguratorSelector<ITotalFocusingMethodSideScanDataConfigurator> TotalFocusingMethodSideScanData { get; }

        IConfiguratorSelector<ITotalFocusingMethodTopScanDataConfigurator> TotalFocusingMethodTopScanData { get; }

        IConfiguratorSelector<IBScanDataConfigurator> BScanDatas { get; }

        IConfiguratorSelector<IGateWindowConfigurator> GateWindows { get; }

        Boolean ForceProduceAllEncoderReadings { get; set; }

        IAlarmsConfigurator Alarms { get; }

        /// <summary>
        /// Subscribe and Unsubscribe take the same handler type, so a caller keeps its delegate in
        /// order to remove it later.
        /// </summary>
        void SubscribeToContextTrackingChanges(TrackedContextEventHandler handler);
        void UnsubscribeFromContextTrackingChanges(TrackedContextEventHandler handler);

        /// <summary>
        /// BusinessCycleDataHandler appears unqualified here because of the using static of
        /// DataConfiguration, while the configurators spell out the full name.
        /// </summary>
        void RegisterEncoderDataHandler(BusinessCycleDataHandler dataHandler);

        /// <summary>
        /// Returned as IDisposable, so a caller can hold it in a using statement and release it
        /// when finished.
        /// </summary>
        IDisposable GetPipelineConfigurationScope();

        void AddClearable(IClearableData clearableData);

        void ClearReadOnlyFlags();

        void ClearConfiguration();

        void ApplyConfiguration();

        /// <summary>
        /// These three lookups take only a group id, not the frequency-based key that the selectors
        /// use.
        /// </summary>
        ISingleContextCScanDataConfigurator GetSingleContextCScanDataConfigurator(UInt32 groupId);

        IBoxGateDataConfigurator GetBoxGateDataConfigurator(UInt32 groupId);

        ISingleContextAScanConfigurator GetReadingAScanConfigurator(UInt32 groupId);

        void DeactivatePipeline();

        void ActivatePipeline();

        void SetCurrentContextId(UInt32 groupId, UInt32 contextId);

        /// <summary>
        /// Pairs with GetReadingAScanConfigurator and HasSingleAScanReadingConfigured, all keyed by
        /// the same group id.
        /// </summary>
        void RemoveReadingAscanConfigurator(UInt32 groupId);

        Boolean HasSingleAScanReadingConfigured(UInt32 groupId);
    }
}
