namespace Minoza.BusinessCore.Pipeline.Factory
{
    using Minoza.BusinessCore.Data;
    using Minoza.BusinessCore.Data.Process;
    using Minoza.BusinessCore.Utils;
    using IActivatable = Minoza.BusinessCore.Utils.IActivatable;
    using Minoza.DataComponent;
    using Minoza.Model.Data;
    using System.Collections.Generic;

    /// <summary>
    /// Kind of pipeline being built; exposed through IPipelineAbstractFactory.Mode.
    /// </summary>
    internal enum CreationMode
    {
        Analysis,
        Acquisition,
        Calibration
    }

    /// <summary>
    /// Data Pipeline factory.
    /// </summary>
    internal interface IPipelineAbstractFactory
    {
        /// <summary>
        /// Gets or sets the external data configuration collection.
        /// </summary>
        /// <value>
        /// The external data configuration collection.
        /// </value>
        IDataConfigurationCollection ExternalDataConfigurationCollection { get; set; }

        /// <summary>
        /// Last of the created configuration trees.
        /// </summary>
        IEnumerable<ConfigurationTree> LastCreatedConfigurationTrees { get; }

        /// <summary>
        /// Gets the last data clearable.
        /// </summary>
        /// <value>
        /// The last data clearable.
        /// </value>
        IDataClearable LastCreatedDataClearable
        {
            get; 
        }

        /// <summary>
        /// Gets the last data publisher.
        /// </summary>
        /// <value>
        /// The last data publisher.
        /// </value>
        IDataPublisher LastCreatedDataPublisher
        {
            get;
        }

        /// <summary>
        /// Gets the buffer activatable.
        /// </summary>
        /// <value>
        /// The buffer activatable.
        /// </value>
        IActivatable LastCreatedBufferActivatable
        {
            get;
        }

        /// <summary>
        /// Gets the cycle activatable.
        /// </summary>
        /// <value>
        /// The cycle activatable.
        /// </value>
        IActivatable LastCreatedCycleActivatable
        {
            get;
        }

        /// <summary>
        /// Gets the pipeline flow switches.
        /// </summary>
        /// <value>
        /// The pipeline flow switches.
        /// </value>
        PipelineFlowSwitches PipelineFlowSwitches
        {
            get;
        }

        /// <summary>
        /// Each LastCreated-style member describes the most recent Create call, so read it after
        /// that call.
        /// </summary>
        GroupOffsetProvider GroupOffsetProvider
        {
            get;
        }

        IRawCycleFileDataSource PipelineDataSource
        {
            get;
        }

        /// <summary>
        /// Settable before Create, so it applies to the next pipeline built.
        /// </summary>
        DataStorageType DataStorageType
        {
            get; set;
        }

        /// <summary>
        /// Raw cycle file the next created pipeline reads from.
        /// </summary>
        IRawCycleFile RawCycleFile
        {
            get; set;
        }

        /// <summary>
        /// Outputs produced during creation are added to createdOutputs, so pass a writable list.
        /// </summary>
        IPipeline Create(IList<IWritableDataDestination> createdOutputs);

        /// <summary>
        /// Executed at beginning of each creation to let chance to get updates from configuration. 
        /// Very useful for updating factory from link in smart pointers.
        /// </summary>
        void UpdateFactory();

        /// <summary>
        /// Gets the creation mode of the pipeline being created.
        /// </summary>
        CreationMode Mode { get; }
    }
}
