// Stands in for a pipeline of the maker's acquisition and processing engine (hardware): plain,
// no processing. It keeps its configuration tree and switches between deactivated and activated;
// while activated it takes the cycles its tree's file source plays and keeps them.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Minoza.DataComponent.RawData;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Keeps every raw cycle its tree's file source pushes. Activating from deactivated clears the
    /// list, registers this pipeline as the source's callback and starts the source; deactivating
    /// stops the source and unregisters it. StatusChanged fires only on a real change, and Dispose
    /// deactivates before leaving its owner's list.
    /// </summary>
    public sealed class PipelineStandIn : IPipeline, IRawCycleDataSourceCallBack
    {
        private readonly DataComponentStandIn _owner;

        internal PipelineStandIn(DataComponentStandIn owner, ConfigurationTree configurationTree, int pipelineLayoutId)
        {
            _owner = owner;
            ConfigurationTree = configurationTree;
            PipelineLayoutId = pipelineLayoutId;
        }

        public event PipelineEventHandler StatusChanged;

        public ConfigurationTree ConfigurationTree { get; }

        /// <summary>
        /// The cycles pushed by the source since the last activation, in their order.
        /// </summary>
        public List<IRawCycleData> PushedCycles { get; } = new List<IRawCycleData>();

        private IRawCycleDataSource FileSource => ConfigurationTree?.Source.DataSource?.RawCycleDataSource;

        public int PipelineLayoutId { get; }

        public string PipelineName => ConfigurationTree?.DebugName;

        public PipelineStatus Status { get; private set; } = PipelineStatus.Deactivated;

        public bool IsActivated => Status == PipelineStatus.Activated;

        public uint DataLostCount => 0;

        public PipelineErrorCode ErrorCode => PipelineErrorCode.NoError;

        public string AdditionalErrorDetails => string.Empty;

        public AggregateException LastException => null;

        public bool IsRunning()
        {
            return IsActivated;
        }

        public Task Activate()
        {
            if (!IsActivated && FileSource != null)
            {
                PushedCycles.Clear();
                FileSource.SetCallBack(this);
                FileSource.Start();
            }

            ChangeStatus(PipelineStatus.Activated);
            return Task.CompletedTask;
        }

        public Task Deactivate()
        {
            if (IsActivated && FileSource != null)
            {
                FileSource.Stop();
                FileSource.SetCallBack(null);
            }

            ChangeStatus(PipelineStatus.Deactivated);
            return Task.CompletedTask;
        }

        public void ClearData()
        {
        }

        public void Push(PushParameter parameters, IRawCycleData rawCycle)
        {
            lock (PushedCycles)
            {
                PushedCycles.Add(rawCycle);
            }
        }

        public void Dispose()
        {
            Deactivate();
            _owner.Remove(this);
        }

        private void ChangeStatus(PipelineStatus status)
        {
            if (Status == status)
            {
                return;
            }

            Status = status;
            StatusChanged?.Invoke(this, status);
        }
    }
}
