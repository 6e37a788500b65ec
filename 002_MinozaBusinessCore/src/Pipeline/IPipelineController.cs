namespace Minoza.BusinessCore.Pipeline
{
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.Data.Process;
    using Minoza.BusinessCore.Pipeline.Factory;
    using Minoza.BusinessCore.Utils;
    using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
    using Minoza.DataComponent;

    /// <summary>
    /// Interface implemented by the main data pipeline system classes.
    /// </summary>
    internal interface IPipelineController
    {
        /// <summary>
        /// Gets the current pipeline status (activated, deactivated, error)
        /// </summary>
        PipelineStatus Status
        {
            get;
        }

        /// <summary>
        /// Gets the stop and start scope factory.
        /// </summary>
        /// <value>
        /// The data pipeline scope factory.
        /// </value>
        IDataPipelineScopeFactory StopStartScopeFactory
        {
            get;
        }

        /// <summary>
        /// Gets or sets the data clearable.
        /// </summary>
        /// <value>
        /// The data clearable.
        /// </value>
        IDataClearable DataClearable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the data publisher.
        /// </summary>
        /// <value>
        /// The data publisher.
        /// </value>
        IDataPublisher DataPublisher
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the cycle branch activatable.
        /// </summary>
        /// <value>
        /// The cycle branch activatable.
        /// </value>
        IActivatable CycleBranchActivatable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the pipeline flow switches.
        /// </summary>
        /// <value>
        /// The pipeline flow switches.
        /// </value>
        PipelineFlowSwitches PipelineFlowSwitches
        {
            get;
            set;
        }

        /// <summary>
        /// Settable so the controller can take the provider built by the factory.
        /// </summary>
        GroupOffsetProvider GroupOffsetProvider
        {
            get;
            set;
        }

        /// <summary>
        /// Data source that the pipeline reads cycles from.
        /// </summary>
        IRawCycleFileDataSource PipelineDataSource
        {
            get;
            set;
        }
    }
}
