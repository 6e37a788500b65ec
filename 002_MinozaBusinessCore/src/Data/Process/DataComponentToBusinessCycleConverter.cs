/*
 * Root of the business processing chain. Each data-layer cycle written to it is converted by the
 * registered converters into one reused BusinessCycleData, which is then handed to the first
 * chained node. Converters and clearable components are registered in advance. Clearing is
 * serialized through a lock, while conversion itself takes no lock. GetTreeStructure follows the
 * NextNode links to describe the chain as a graph.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Diagnostic;
using Minoza.DataComponent;
using Minoza.DataComponent.Diagnostic;
using Minoza.DataComponent.GraphTheory;

namespace Minoza.BusinessCore.Data.Process
{
    /// <summary>
    ///  Converts a Data component cycle to a internal business core usable structure adding business specificities.
    /// </summary>
    internal class DataComponentToBusinessCycleConverter : DataProcessChainableNode, IWritableDataDestination, IDataDestination, IDisposable, IPipelineSchematics, IClearable
    {
        private ISerializableDescription _description;
        private readonly DataClearableComposite _dataClearables;
        /// <summary>
        /// Converters run in registration order, and all of them write into the same business
        /// cycle.
        /// </summary>
        private readonly DataComponentToBusinessCycleConverterComposite _cycleConverters;
        /// <summary>
        /// Guards only the clearable list, so adding and clearing clearables from different threads
        /// do not interleave.
        /// </summary>
        private readonly object _lock;
        /// <summary>
        /// A single instance is reused, so a downstream node that keeps the reference sees it
        /// cleared and overwritten by the next cycle.
        /// </summary>
        private readonly BusinessCycleData _businessCycleData;

        public bool DisableWriteTo { get; set; }
        public bool NeedNormalizedData => true;

        public DataComponentToBusinessCycleConverter()
        {
            DisableWriteTo = false;
            _cycleConverters = new DataComponentToBusinessCycleConverterComposite();
            _dataClearables = new DataClearableComposite();
            _lock = new object();
            _businessCycleData = new BusinessCycleData();
        }

        /// <summary>
        /// Add an element for conversion
        /// </summary>
        public void AddConverter(IDataComponentToBusinessCycleConverter cycleConverter)
        {
            cycleConverter.ThrowIfNull(nameof(cycleConverter));

            // Resetting the cached description makes the next GetDescription call include the new
            // converter's type name.
            _description = null;
            _cycleConverters.Add(cycleConverter);
        }

        /// <summary>
        /// Adds a data element that can be cleared
        /// </summary>
        public void AddDataClearable(IDataClearable dataClearable)
        {
            lock (_lock)
            {
                _dataClearables.Add(dataClearable);
            }
        }

        public void ClearData()
        {
            lock (_lock)
            {
                _dataClearables.ClearData();
            }
        }

        public void Dispose()
        {}

        public override ISerializableDescription GetDescription()
        {
            if (_description == null)
            {
                const string categoryKey = nameof(DataComponentToBusinessCycleConverter);
                var propertiesDictionary = new Dictionary<string, IReadOnlyCollection<string>>
                {
                    { "NeedNormalizedData", new[] { $"{NeedNormalizedData}" } },
                    { "IDataComponentToBusinessCycleConverter", _cycleConverters.Select(cnv => cnv.GetType().Name ?? "").ToArray() }
                };

                _description = new SerializableDescription(categoryKey, propertiesDictionary);
            }
            return _description;
        }

        /// <summary>
        /// Write data from outside to converter
        /// </summary>
        public void WriteTo( ICycleData cycleData )
        {
            try
            {
                // When writing is disabled, cycles are dropped without logging, clearing or
                // converting.
                if (DisableWriteTo)
                {
                    return;
                }

                // Clear runs first so that each cycle starts from the reset state rather than from
                // the previous cycle's readings.
                _businessCycleData.Clear();

                // Conversion stops at the first converter that returns false; that cycle is then
                // logged and not forwarded.
                bool convertSucceded = _cycleConverters.Convert(cycleData, _businessCycleData);

                if (!convertSucceded)
                {
                    DiagnosticSingleton.Instance.Logger.LogInformation("Business process chain broken by DataComponentToBusinessCycleConverter" +
                                                        " : unable to convert data layer cycle to business cycle.",
                                                        nameof(WriteTo));
                    return;
                }

                // The chained node's boolean result is not used here, and NextNode has to be set
                // for this call.
                CallNext(_businessCycleData);
            }
            catch(Exception ex)
            {
                // Only the exception message is logged, and the exception is then rethrown
                // unchanged to the caller.
                DiagnosticSingleton.Instance.Logger.LogError("Unexpected error thrown by business data process chain. Details : " + ex.Message, nameof(WriteTo));
                throw;
            }
        }

        public IDirectedGraph<PipelineNode> GetTreeStructure()
        {
            var currentVertex = CreateVertex(this);
            var graph = new DirectedMultiGraph<PipelineNode>(currentVertex);

            AddEdgesToGraph(graph, currentVertex, this);
            return graph;
        }

        /// <summary>
        /// This root is fed only data-layer cycles, through the other WriteTo overload, so the
        /// business overload throws.
        /// </summary>
        public override bool WriteTo(BusinessCycleData cycleData)
        {
            throw new System.InvalidProgramException("Never supposed to call that method on business root process chain node!");
        }   

        /// <summary>
        /// Recurses once per chained node and adds one edge for each link; a root followed by three
        /// nodes gives three edges.
        /// </summary>
        private static void AddEdgesToGraph(DirectedMultiGraph<PipelineNode> graph, Vertex<PipelineNode> parentVertex, DataProcessChainableNode node)
        {
            var nextNode = node.NextNode;

            if (nextNode != null)
            {
                var currentVertex = CreateVertex(nextNode);
                graph.AddEdge(parentVertex, currentVertex);
                AddEdgesToGraph(graph, currentVertex, nextNode);
            }
        }

        private static Vertex<PipelineNode> CreateVertex(IDataProcess dataProcess)
        {
            var typeMask = GetNodeTypeMask(dataProcess);
            return new Vertex<PipelineNode>(new PipelineNode(dataProcess, typeMask));
        }

        /// <summary>
        /// Every node is flagged Relay, and a node that also implements IDataPublisher gets the
        /// Publisher bit added.
        /// </summary>
        private static uint GetNodeTypeMask(IDataProcess dataProcess)
        {
            uint result = (uint)PipelineNodeType.Relay;

            if (dataProcess is IDataPublisher)
            {
                result |= (uint)PipelineNodeType.Publisher;
            }

            return result;
        }
    }
}
