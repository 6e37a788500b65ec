using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using HALServiceGatewayBridge;
using Minoza.DataComponent.GraphTheory;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.DataComponent
{
    /// <summary>
    /// Where a pipeline delivers its data.
    /// </summary>
    public interface IDataDestination : IDescriptable
    {
    }

    /// <summary>
    /// A destination that receives the processed cycles of a pipeline.
    /// </summary>
    public interface IWritableDataDestination : IDataDestination
    {
        bool NeedNormalizedData { get; }

        void WriteTo(ICycleData cycleData);
    }

    /// <summary>
    /// A destination that stores raw cycles one after the other.
    /// </summary>
    public interface IRawCycleDataDestinationLinear : IDataDestination
    {
    }

    /// <summary>
    /// A part of a pipeline that can show its inner structure.
    /// </summary>
    public interface IPipelineSchematics
    {
        IDirectedGraph<PipelineNode> GetTreeStructure();
    }

    /// <summary>
    /// A node of a pipeline's structure: the object doing the work and flags telling its role.
    /// </summary>
    public class PipelineNode
    {
        public PipelineNode(object node, uint typeMask)
        {
            Node = node;
            TypeMask = typeMask;
        }

        public object Node { get; }

        public uint TypeMask { get; }
    }

    /// <summary>
    /// Role bits of a PipelineNode's TypeMask.
    /// </summary>
    [Flags]
    public enum PipelineNodeType : uint
    {
        Publisher = 0x1,
        Relay = 0x2,
    }

    /// <summary>
    /// A destination that reports the timings of its cycles.
    /// </summary>
    public interface ICvsTimingsProvider
    {
    }

    public class AmplitudeMultiplierEventArgs : EventArgs
    {
        public AmplitudeMultiplierEventArgs(int amplitudeMultiplier)
        {
            AmplitudeMultiplier = amplitudeMultiplier;
        }

        public int AmplitudeMultiplier { get; }
    }

    /// <summary>
    /// Receives the raw cycles a source pushes.
    /// </summary>
    public interface IRawCycleDataSourceCallBack
    {
        void Push(PushParameter parameters, RawData.IRawCycleData rawCycle);
    }

    /// <summary>
    /// A source of raw cycles: an acquisition or a file being played.
    /// </summary>
    public interface IRawCycleDataSource : IDisposable, IDescriptable
    {
        bool IsRunning();

        void SetCallBack(IRawCycleDataSourceCallBack callBack);

        void Start();

        void Stop();
    }

    /// <summary>
    /// A source of raw cycles read from a file.
    /// </summary>
    public interface IRawCycleFileDataSource : IRawCycleDataSource
    {
        IRawCycleFile RawCycleFile { get; }

        IFilePlayerAsync FilePlayer { get; }

        IPositionCollection CreatePositionCollection(IReadOnlyList<Position> positions);

        IPositionCollection CreateBoxPositionCollection(Position fromPosition, Position toPosition);
    }

    /// <summary>
    /// What a file player tells about the cycles it pushes: whether it plays a single position
    /// and how many cycles the current bunch holds.
    /// </summary>
    public class PushParameter
    {
        public PushParameter(bool isPlayAt, int cycleQuantityInBunch)
        {
            IsPlayAt = isPlayAt;
            CycleQuantityInBunch = cycleQuantityInBunch;
        }

        public bool IsPlayAt { get; }

        public int CycleQuantityInBunch { get; }
    }

    /// <summary>
    /// The data source an acquisition unit hands out.
    /// </summary>
    public interface IAcquisitionUnitSource : IDataSource
    {
    }

    /// <summary>
    /// Read-only view of a block of data laid out in three dimensions.
    /// </summary>
    public interface IReadOnlyMemoryCube<T> where T : struct
    {
    }

    /// <summary>
    /// The configuration a pipeline is built from: its source node, then the stages chained after it.
    /// </summary>
    public class ConfigurationTree
    {
        public ConfigurationTree(DataSourceConfiguration source)
        {
            Source = source ?? throw new ArgumentNullException(nameof(source));
            SourceNode = new ConfigurationNode(source);
        }

        public DataSourceConfiguration Source { get; }

        /// <summary>
        /// The root node, holding the source configuration.
        /// </summary>
        public ConfigurationNode SourceNode { get; }

        /// <summary>
        /// Name of the tree in logs and in the file name of its XML dump.
        /// </summary>
        public string DebugName { get; set; }

        /// <summary>
        /// Chains a stage right after the source and returns its node.
        /// </summary>
        public ConfigurationNode AddNode(IConfiguration configuration)
        {
            return SourceNode.Add(configuration);
        }

        /// <summary>
        /// The nodes whose configuration is a T, each once, in depth-first order from the source.
        /// </summary>
        public IEnumerable<ConfigurationNode> FindAll<T>() where T : class, IConfiguration
        {
            return GetNodes().Where(node => node.Configuration is T);
        }

        /// <summary>
        /// Every node of the tree once, depth first from the source; a node reached from several
        /// parents (a merger) comes at its first visit.
        /// </summary>
        public IReadOnlyList<ConfigurationNode> GetNodes()
        {
            var nodes = new List<ConfigurationNode>();
            var visited = new HashSet<ConfigurationNode>();
            var pending = new Stack<ConfigurationNode>();
            pending.Push(SourceNode);
            while (pending.Count > 0)
            {
                var node = pending.Pop();
                if (!visited.Add(node))
                {
                    continue;
                }

                nodes.Add(node);
                for (int i = node.Count - 1; i >= 0; i--)
                {
                    pending.Push(node[i]);
                }
            }

            return nodes;
        }

        /// <summary>
        /// The tree as XML: one Node element per node with its configuration's description and
        /// its children nested inside. A node reached again through a merger is written as a
        /// reference to its id.
        /// </summary>
        public string ToXmlString()
        {
            var ids = new Dictionary<ConfigurationNode, int>();
            var root = new XElement("ConfigurationTree", new XAttribute("Name", DebugName ?? string.Empty),
                                    ToXml(SourceNode, ids));
            return root.ToString();
        }

        private static XElement ToXml(ConfigurationNode node, Dictionary<ConfigurationNode, int> ids)
        {
            if (ids.TryGetValue(node, out int id))
            {
                return new XElement("NodeReference", new XAttribute("Id", id));
            }

            id = ids.Count;
            ids.Add(node, id);
            var element = new XElement("Node", new XAttribute("Id", id));
            if (node.Configuration != null)
            {
                element.Add(ToXml(node.Configuration.GetDescription()));
            }

            foreach (var child in node)
            {
                element.Add(ToXml(child, ids));
            }

            return element;
        }

        private static XElement ToXml(ISerializableDescription description)
        {
            var element = new XElement("Description", new XAttribute("Name", description.Name ?? string.Empty));
            foreach (var item in description.DataItems)
            {
                element.Add(new XElement("Item", new XAttribute("Key", item.Key),
                                         string.Join(",", item.Value ?? Enumerable.Empty<string>())));
            }

            foreach (var set in description.DataItemSets)
            {
                element.Add(ToXml(set));
            }

            return element;
        }
    }

    /// <summary>
    /// One stage of a configuration tree and the stages it feeds. A node may be added under
    /// several parents: the branches then merge into it.
    /// </summary>
    public class ConfigurationNode : IReadOnlyList<ConfigurationNode>
    {
        private readonly List<ConfigurationNode> _children = new List<ConfigurationNode>();

        public ConfigurationNode(IConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public int Count => _children.Count;

        public ConfigurationNode this[int index] => _children[index];

        public void Add(ConfigurationNode child)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }

            _children.Add(child);
        }

        /// <summary>
        /// Adds a node for the configuration and returns it, so that stages can be chained.
        /// </summary>
        public ConfigurationNode Add(IConfiguration configuration)
        {
            var child = new ConfigurationNode(configuration);
            Add(child);
            return child;
        }

        public void AddRange(IEnumerable<ConfigurationNode> children)
        {
            foreach (var child in children)
            {
                Add(child);
            }
        }

        public IEnumerator<ConfigurationNode> GetEnumerator()
        {
            return _children.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override string ToString()
        {
            return Configuration?.GetDescription()?.Name ?? nameof(ConfigurationNode);
        }
    }

    /// <summary>
    /// A queue that hands the cycles of one pipeline over to another: the first pipeline writes
    /// into it as a destination, the second reads from it as its data source.
    /// </summary>
    public class PipelineConnectionQueueConfiguration : IDataDestination, IDataSource
    {
        public enum DequeueFrequency
        {
            Unknown,
            LowSpeed,
            EndOfTree,
            Drop,
            Live,
            Acquisition,
            Calibration,
            High,
            CycleRate,
            Freq20Hz,
            Target5Hz,
        }

        public PipelineConnectionQueueConfiguration(string queueName, DequeueFrequency frequency)
        {
            QueueName = queueName;
            Frequency = frequency;
        }

        public string QueueName { get; }

        public DequeueFrequency Frequency { get; }

        /// <summary>
        /// Number of cycles the queue holds; ignored when IsAutoCapacity is set.
        /// </summary>
        public int Capacity { get; set; }

        /// <summary>
        /// When set, the queue sizes itself instead of using Capacity.
        /// </summary>
        public bool IsAutoCapacity { get; set; }

        /// <summary>
        /// Highest number of cycles taken out of the queue per second.
        /// </summary>
        public uint DequeueRatePerSecond { get; set; }

        /// <summary>
        /// A queue is fed by a pipeline, not by an acquisition.
        /// </summary>
        public IAcquisition Acquisition => null;

        public IRawCycleDataSource RawCycleDataSource => null;

        public ISerializableDescription GetDescription()
        {
            return new SerializableDescription(nameof(PipelineConnectionQueueConfiguration),
                new Dictionary<string, IReadOnlyCollection<string>>
                {
                    { nameof(QueueName), new[] { QueueName } },
                    { nameof(Frequency), new[] { $"{Frequency}" } },
                    { nameof(Capacity), new[] { IsAutoCapacity ? "Auto" : $"{Capacity}" } },
                    { nameof(DequeueRatePerSecond), new[] { $"{DequeueRatePerSecond}" } },
                });
        }

        public void Dispose()
        {
        }
    }

    public enum PipelineStatus
    {
        Deactivated,
        Activating,
        Activated,
        Error,
    }

    public enum PipelineErrorCode
    {
        NoError,
        ErrorInSource,
        ErrorInDataProcess,
        ErrorInDestination,
        GenericError,
    }

    public delegate void PipelineEventHandler(IPipeline pipeline, PipelineStatus status);

    public enum PipelineType
    {
        NotDefined,
        Acquisition,
        Analysis,
        Calibration,
        Business,
        BusinessA,
        BusinessB,
        DelayedBusinessTask5,
        Volumetry,
        x2DScan,
        Ultrasound,
        Rf,
        High,
        Low,
    }

    public enum PaceSource
    {
        Timer,
        Encoder,
    }

    public delegate void RateChangedHandler(double rate);

    public enum OverflowStatus
    {
        None,
        BelowToleranceLevel,
        AboveToleranceLevel,
        AbovePeakLimit,
    }

    public enum CScanDataType
    {
        None,
        PercentageOnGateI,
        PercentageSynchronizedOnGateI,
        TOFOnGateI,
        TOFSynchronizedOnGateI,
    }

    public enum CScanMergeStrategy
    {
        Max,
        Min,
    }

    public enum PeakType
    {
        Maximum,
        Minimum,
        Absolute,
    }
}
