/*
 * Wraps an existing DataPipeline so that any pipeline factory assigned through it is replaced by a
 * testing factory on the wrapped pipeline. The testing factory forwards every member to the real
 * factory. Before each Create, though, it installs a cycle handler that throws on the
 * configuration keyed 60u, so processing that reaches that handler fails.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Data.Process;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Extensions;
using Minoza.BusinessCore.Pipeline.Factory;
using Minoza.BusinessCore.Utils;
using Minoza.DataComponent;
using Minoza.Model.Data;
using IActivatable = Minoza.BusinessCore.Utils.IActivatable;

namespace Minoza.BusinessCore.Pipeline.TestingProxy
{
    /// <summary>
    /// Only PipelineFactory is redirected; every other member acts on this proxy's own base state.
    /// </summary>
    public class DataPipelineTestingProxy : DataPipeline
    {
        /// <summary>
        /// The real pipeline whose factory is read and replaced.
        /// </summary>
        private readonly DataPipeline _dataPipeline;

        /// <summary>
        /// Shares the wrapped pipeline's allocator delegate but passes no data component, so
        /// overflow and digital output subscriptions on the proxy are dropped.
        /// </summary>
        public DataPipelineTestingProxy(DataPipeline businessCoreDataPipeline)
            : base(businessCoreDataPipeline.GetGpuBufferAllocator(), null)
        {
            _dataPipeline = businessCoreDataPipeline;
        }

        internal override IPipelineAbstractFactory PipelineFactory
        {
            get
            {
                // Returns what the wrapped pipeline holds, which after a set is the testing
                // factory, not the value passed in.
                return _dataPipeline.PipelineFactory;
            }
            set
            {
                // Every assignment wraps the given factory, so the wrapped pipeline only ever
                // receives a testing factory.
                _dataPipeline.PipelineFactory = new PipelineFactoryTestingProxy(value);
            }
        }
    }

    /// <summary>
    /// Forwards all members to the wrapped factory; only Create adds behaviour.
    /// </summary>
    internal class PipelineFactoryTestingProxy : IPipelineAbstractFactory
    {
        private readonly IPipelineAbstractFactory _factory;

        internal PipelineFactoryTestingProxy(IPipelineAbstractFactory factory)
        {
            _factory = factory;
        }

        public IDataConfigurationCollection ExternalDataConfigurationCollection
        {
            get => _factory.ExternalDataConfigurationCollection;
            set => _factory.ExternalDataConfigurationCollection = value;
        }

        public IEnumerable<ConfigurationTree> LastCreatedConfigurationTrees => _factory.LastCreatedConfigurationTrees;

        public IDataClearable LastCreatedDataClearable => _factory.LastCreatedDataClearable;

        public IDataPublisher LastCreatedDataPublisher => _factory.LastCreatedDataPublisher;

        public IActivatable LastCreatedBufferActivatable => _factory.LastCreatedBufferActivatable;

        public IActivatable LastCreatedCycleActivatable => _factory.LastCreatedCycleActivatable;

        public PipelineFlowSwitches PipelineFlowSwitches => _factory.PipelineFlowSwitches;

        public GroupOffsetProvider GroupOffsetProvider => _factory.GroupOffsetProvider;

        public IRawCycleFileDataSource PipelineDataSource => _factory.PipelineDataSource;

        public DataStorageType DataStorageType
        {
            get => _factory.DataStorageType;
            set => _factory.DataStorageType = value;
        }

        public IRawCycleFile RawCycleFile
        {
            get => _factory.RawCycleFile;
            set => _factory.RawCycleFile = value;
        }

        public void UpdateFactory()
        {
            _factory.UpdateFactory();
        }

        /// <summary>
        /// The handler is installed before UpdateFactory and Create, so the created pipeline is
        /// built with it in place.
        /// </summary>
        public IPipeline Create(IList<IWritableDataDestination> createdOutputs)
        {
            AddProcessesForTests();
            _factory.UpdateFactory();
            return _factory.Create(createdOutputs);
        }

        public CreationMode Mode => _factory.Mode;
        
        private void AddProcessesForTests()
        {
            // Requires the external collection to be set and to hold an entry for 60u.
            ExternalDataConfigurationCollection[60u].CycleHandler = CycleHandler;
        }

        private static void CycleHandler(IBusinessCycleData data)
        {
            // Throws on every cycle delivered, so any processing of that configuration fails.
            throw new AutoDestructionException();
        }

        private class AutoDestructionException : Exception
        {
            public override string Message => "He he he kaboom!";
        }
    }
}
