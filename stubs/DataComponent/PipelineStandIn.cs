// Stands in for a pipeline of the maker's acquisition and processing engine (hardware): plain,
// no processing. It keeps its configuration tree and switches between deactivated and activated.
using System;
using System.Threading.Tasks;

namespace Minoza.DataComponent
{
    public sealed class PipelineStandIn : IPipeline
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
            ChangeStatus(PipelineStatus.Activated);
            return Task.CompletedTask;
        }

        public Task Deactivate()
        {
            ChangeStatus(PipelineStatus.Deactivated);
            return Task.CompletedTask;
        }

        public void ClearData()
        {
        }

        public void Dispose()
        {
            ChangeStatus(PipelineStatus.Deactivated);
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
