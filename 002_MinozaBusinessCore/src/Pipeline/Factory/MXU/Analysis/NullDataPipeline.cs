using System;
using System.Threading.Tasks;
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline.Factory.MXU.Analysis
{
    /// <summary>
    /// A pipeline that carries no data. It only switches its activation state and raises
    /// StatusChanged, always completing at once.
    /// </summary>
    internal class NullDataPipeline : IPipeline
    {
        public string AdditionalErrorDetails => null;

        public AggregateException LastException => null;

        public string PipelineName => nameof(NullDataPipeline);

        public uint DataLostCount => 0;

        public PipelineErrorCode ErrorCode => PipelineErrorCode.NoError;

        /// <summary>
        /// Gets a value indicating whether this instance is activated.
        /// </summary>
        /// <value><c>true</c> if this instance is activated; otherwise, <c>false</c>.</value>
        public bool IsActivated { get; private set; }
        /// <summary>
        /// Gets the status of the pipeline.
        /// </summary>
        /// <value>The status.</value>
        public DataComponent.PipelineStatus Status { get; private set; }
        /// <summary>
        /// Occurs when [status changed].
        /// </summary>
        public event DataComponent.PipelineEventHandler StatusChanged;

        /// <summary>
        /// Activates this pipeline.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when Piepline already activated.</exception>
        public Task Activate()
        {
            // Activate and Deactivate must alternate; calling either one twice in a row throws.
            if (this.IsActivated)
                throw new InvalidOperationException("Piepline already activated.");

            this.IsActivated = true;
            // Status stays at StartingUp and never reaches a running state. Callers should use
            // IsRunning or IsActivated to tell whether it is active.
            this.Status = DataComponent.PipelineStatus.Activated;
          
            StatusChanged?.Invoke(this, this.Status);

            return Task.CompletedTask;
        }

        public void ClearData()
        {
        }

        /// <summary>
        /// Deactivates this pipeline.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">Thrown when Piepline already deactivated.</exception>
        public Task Deactivate()
        {
            if (!this.IsActivated)
                throw new InvalidOperationException("Piepline already deactivated.");

            this.IsActivated = false;
            // Status stays at ShuttingDown after deactivation.
            this.Status = DataComponent.PipelineStatus.Deactivated;
            StatusChanged?.Invoke(this, this.Status);

            return Task.CompletedTask;
        }

        public void Dispose()
        {
        }

        public bool IsRunning()
        {
            return this.IsActivated;
        }
    }
}
