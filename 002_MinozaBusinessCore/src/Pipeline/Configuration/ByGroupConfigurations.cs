/*
 * Collects, for one numeric group id, read-only lists of each configuration kind built for that
 * group. It also declares an observable configuration contract that raises changing and changed
 * events with a configuration and its ulong id, and exposes the current configuration and two
 * acquisition ids.
 */
namespace Minoza.BusinessCore.Pipeline.Configuration
{
    using System.Collections.Generic;

    /// <summary>
    /// As a struct, each copy gets its own GroupId and its own list references, but the lists those
    /// references point to are shared, not duplicated.
    /// </summary>
    internal struct ByGroupConfigurations
    {
        public uint GroupId;
        public IReadOnlyList<SingleContextAScanConfiguration> SingleContextAScans;
        public IReadOnlyList<SingleContextCScanDataConfiguration> SingleContextCScanDatas;
        public IReadOnlyList<BoxGateDataConfiguration> BoxGateDatas;
        public IReadOnlyList<BScanConfiguration> SingleContextBScans;
        public IReadOnlyList<AScanFormationConfiguration> AScanFormations;
        public IReadOnlyList<MultiContextCScanDataConfiguration> MultiContextCScanDatas;
        public IReadOnlyList<MultiContextCScanEnvelopeConfiguration> MultiContextEnvelopeCScanDatas;
        public IReadOnlyList<TotalFocusingMethodEndScanDataConfiguration> TotalFocusingMethodEndScanDatas;
        public IReadOnlyList<TotalFocusingMethodTopScanDataConfiguration> TotalFocusingMethodTopScanDatas;
        public IReadOnlyList<TotalFocusingMethodSideScanDataConfiguration> TotalFocusingMethodSideScanDatas;
        public IReadOnlyList<GateWindowConfiguration> GateWindows;
    }

    /// <summary>
    /// Handlers receive the configuration together with its ulong identifier.
    /// </summary>
    public delegate void ConfigurationChangeHandler(ConfigurationBase configuration, ulong configurationId);

    internal interface IObservablePipelineConfiguration
    {
        event ConfigurationChangeHandler PipelineConfigurationChanging;
        event ConfigurationChangeHandler PipelineConfigurationChanged;

        ConfigurationBase CurrentConfiguration { get; } 
        ulong CurrentStoppingAcquisitionId { get; }
        ulong CurrentNotStoppingAcquisitionId { get; }
    }
}
