// Stands in for the maker's acquisition and processing engine (hardware) behind IDataComponent:
// plain, no processing. It goes online and offline, builds one pipeline per configuration tree
// and lists them until they are disposed.
using System.Collections.Generic;
using System.Linq;

namespace Minoza.DataComponent
{
    public sealed class DataComponentStandIn : IDataComponent
    {
        private readonly List<PipelineStandIn> _pipelines = new List<PipelineStandIn>();

        public event DataOverflowEventHandler DataOverflowed;
        public event DigitalOutputEventHandler DigitalOutputStateChanged;
        public event DataComponentChangedHandler Connected;
        public event DataComponentChangedHandler Disconnected;
        public event AcquisitionUnitChangedHandler AcquisitionUnitAdded;
        public event AcquisitionUnitChangedHandler AcquisitionUnitRemoved;

        public DataComponentStatus Status { get; private set; } = DataComponentStatus.Offline;

        /// <summary>
        /// The one acquisition unit of the stand-in instrument.
        /// </summary>
        public IEnumerable<IAcquisitionUnit> AcquisitionUnits { get; } = new IAcquisitionUnit[] { new AcquisitionUnitStandIn("MX-0", 0) };

        public IEnumerable<IPipeline> Pipelines
        {
            get
            {
                lock (_pipelines)
                {
                    return _pipelines.ToArray();
                }
            }
        }

        /// <summary>
        /// The allocator last handed over by ChangeAllocator, or null.
        /// </summary>
        public IGpuBufferAllocator Allocator { get; private set; }

        public IDeveloperSettings DeveloperSettings { get; } = new DeveloperSettingsStandIn();

        public void Online()
        {
            if (Status == DataComponentStatus.Online)
            {
                return;
            }

            Status = DataComponentStatus.Online;
            Connected?.Invoke(this);
        }

        public void Offline()
        {
            if (Status == DataComponentStatus.Offline)
            {
                return;
            }

            Status = DataComponentStatus.Offline;
            Disconnected?.Invoke(this);
        }

        /// <summary>
        /// Returns the pipeline of the master tree; each child tree gets a pipeline of its own,
        /// listed in Pipelines with it.
        /// </summary>
        public IPipeline CreatePipeline(ConfigurationTree masterConfigTree, IEnumerable<ConfigurationTree> childConfigTrees, int pipelineLayoutId)
        {
            var master = new PipelineStandIn(this, masterConfigTree, pipelineLayoutId);
            lock (_pipelines)
            {
                _pipelines.Add(master);
                foreach (var childTree in childConfigTrees ?? Enumerable.Empty<ConfigurationTree>())
                {
                    _pipelines.Add(new PipelineStandIn(this, childTree, pipelineLayoutId));
                }
            }

            return master;
        }

        public void ChangeAllocator(IGpuBufferAllocator allocator)
        {
            Allocator = allocator;
        }

        internal void Remove(PipelineStandIn pipeline)
        {
            lock (_pipelines)
            {
                _pipelines.Remove(pipeline);
            }
        }
    }
}
