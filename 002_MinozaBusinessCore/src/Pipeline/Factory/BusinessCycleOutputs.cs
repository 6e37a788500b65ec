/*
 * Turns each data-component cycle into a business cycle and hands it to the configured handler. It
 * owns seven output handlers, each given its parameter lists through the InitializeOutput
 * overloads. For every cycle, ProcessCycle creates a fresh BusinessCycleData, lets each handler
 * fill it in a fixed order, then invokes the cycle handler with the result. Failures in either
 * stage are logged with their stack trace and rethrown. GetTreeStructure shows this node as a
 * graph root, with one child vertex for each handler that holds output parameters.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Diagnostic;
using Minoza.BusinessCore.Pipeline.Factory.Outputs;
using Minoza.DataComponent;
using Minoza.DataComponent.GraphTheory;
using BaseUtil.Net.Extensions;

namespace Minoza.BusinessCore.Pipeline.Factory
{
    internal class BusinessCycleOutputs : CycleDataDestination
    {
        /// <summary>
        /// Receives each finished BusinessCycleData; the constructor rejects a null handler, so it
        /// is never null once built.
        /// </summary>
        private readonly DataConfiguration.BusinessCycleDataHandler _cycleHandler;

        //Managers output of A-scan data
        private readonly SingleContextAScanOutput _singleContextAScanOutput;

        // Managers output of C-Scan Data from a single context 
        private readonly SingleContextCScanOutput _singleContextCScanOutput;
        private readonly AScanFormationOutput _aScanFormationOutput;
        private readonly MultiContextCScanEnvelopeOutput _multiContextCScanEnvelopeOutput;
        private readonly EncoderDataOutput _encoderDataOutput;
        private readonly GateSynchronizationOutput _gateSynchronizationOutput;

        private readonly MinimumThicknessReadingsOutput _minimumThicknessReadingsOutput;

        /// <summary>
        /// Every handler is created here without parameters; InitializeOutput supplies them later.
        /// </summary>
        public BusinessCycleOutputs(DataConfiguration.BusinessCycleDataHandler dataHandler)
        {
            dataHandler.ThrowIfNull();
            _cycleHandler = dataHandler;

            _singleContextAScanOutput = new SingleContextAScanOutput();
            _singleContextCScanOutput = new SingleContextCScanOutput();
            _aScanFormationOutput = new AScanFormationOutput();
            _multiContextCScanEnvelopeOutput = new MultiContextCScanEnvelopeOutput();
            _encoderDataOutput = new EncoderDataOutput();
            _gateSynchronizationOutput = new GateSynchronizationOutput();
            _minimumThicknessReadingsOutput = new MinimumThicknessReadingsOutput();
        }

        /// <summary>
        /// Each InitializeOutput overload configures only the handlers whose lists it receives. The
        /// other handlers keep whatever an earlier call gave them, so callers can combine overloads
        /// to set up different handler groups.
        /// </summary>
        public void InitializeOutput(IReadOnlyList<SingleContextAScanOutput.ConstructorParameters> ascanConstructorParameters, IReadOnlyList<SingleContextCScanOutput.ConstructorParameters> singleContextCScanConstructorParameters, IReadOnlyList<GateSynchronizationOutput.ConstructorParameters> gateWindowConstructorParameters)
        {
            _singleContextAScanOutput.InitializeOutputParameters(ascanConstructorParameters);
            _singleContextCScanOutput.InitializeOutputParameters(singleContextCScanConstructorParameters);
            _gateSynchronizationOutput.InitializeOutputParameters(gateWindowConstructorParameters);
        }
        public void InitializeOutput(IReadOnlyList<AScanFormationOutput.ConstructorParameters> ascanFormationConstructorParameters)
        {
            _aScanFormationOutput.InitializeOutputParameters(ascanFormationConstructorParameters);
        }
        public void InitializeOutput(IReadOnlyList<AScanFormationOutput.ConstructorParameters> ascanFormationConstructorParameters, IReadOnlyList<MultiContextCScanEnvelopeOutput.ConstructorParameters> multiContextCScanEnvelopeConstructorParameters, IReadOnlyList<GateSynchronizationOutput.ConstructorParameters> gateWindowConstructorParameters)
        {
            _aScanFormationOutput.InitializeOutputParameters(ascanFormationConstructorParameters);
            _multiContextCScanEnvelopeOutput.InitializeOutputParameters(multiContextCScanEnvelopeConstructorParameters);
            _gateSynchronizationOutput.InitializeOutputParameters(gateWindowConstructorParameters);
        }
        /// <summary>
        /// The flag is passed through to the encoder output, where it chooses between
        /// patch-position and encoder-position distance conversion.
        /// </summary>
        public void InitializeOutput(IReadOnlyList<SingleContextCScanOutput.ConstructorParameters> singleContextCScanConstructorParameters, IReadOnlyList<EncoderDataOutput.ConstructorParameters> encoderDataConstructorParameterList, bool useDataComponentPatchPositionForEncoderReadings)
        {
            _singleContextCScanOutput.InitializeOutputParameters(singleContextCScanConstructorParameters);
            _encoderDataOutput.InitializeOutputParameters(encoderDataConstructorParameterList, useDataComponentPatchPositionForEncoderReadings);
        }
        public void InitializeOutput(IReadOnlyList<SingleContextCScanOutput.ConstructorParameters> singleContextCScanConstructorParameters, IReadOnlyList<SingleContextAScanOutput.ConstructorParameters> singleContextAScanConstructorParameters, IReadOnlyList<EncoderDataOutput.ConstructorParameters> encoderDataConstructorParameterList, bool useDataComponentPatchPositionForEncoderReadings)
        {
            _singleContextAScanOutput.InitializeOutputParameters(singleContextAScanConstructorParameters);
            _singleContextCScanOutput.InitializeOutputParameters(singleContextCScanConstructorParameters);
            _encoderDataOutput.InitializeOutputParameters(encoderDataConstructorParameterList, useDataComponentPatchPositionForEncoderReadings);
        }
        public void InitializeOutput(IReadOnlyList<SingleContextCScanOutput.ConstructorParameters> singleContextCScanConstructorParameters, IReadOnlyList<SingleContextAScanOutput.ConstructorParameters> singleContextAScanConstructorParameters, IReadOnlyList<GateSynchronizationOutput.ConstructorParameters> gateWindowConstructorParameters, IReadOnlyList<EncoderDataOutput.ConstructorParameters> encoderDataConstructorParameterList, bool useDataComponentPatchPositionForEncoderReadings)
        {
            _singleContextAScanOutput.InitializeOutputParameters(singleContextAScanConstructorParameters);
            _singleContextCScanOutput.InitializeOutputParameters(singleContextCScanConstructorParameters);
            _gateSynchronizationOutput.InitializeOutputParameters(gateWindowConstructorParameters);
            _encoderDataOutput.InitializeOutputParameters(encoderDataConstructorParameterList, useDataComponentPatchPositionForEncoderReadings);
        }
        public void InitializeOutput(IReadOnlyList<MinimumThicknessReadingsOutput.ConstructorParameters> minimumThicknessReadingsConstructorParameters)
        {
            _minimumThicknessReadingsOutput.InitializeOutputParameters(minimumThicknessReadingsConstructorParameters);
        }

        /// <summary>
        /// The base object is disposed first, then each owned handler in the order they were
        /// declared.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            _singleContextAScanOutput.Dispose();
            _singleContextCScanOutput.Dispose();
            _aScanFormationOutput.Dispose();
            _multiContextCScanEnvelopeOutput.Dispose();
            _encoderDataOutput.Dispose();
            _gateSynchronizationOutput.Dispose();
            _minimumThicknessReadingsOutput.Dispose();
        }

        public override ISerializableDescription GetDescription()
        {
            // The description carries only the class name, with no diagnostic values and no
            // children.
            return new SerializableDescription(nameof(BusinessCycleOutputs), null, null);
        }

        /// <summary>
        /// This object is the root vertex, marked as not being a data destination; each configured
        /// output hangs directly beneath it.
        /// </summary>
        public override IDirectedGraph<PipelineNode> GetTreeStructure()
        {
            var returnGraph = new DirectedMultiGraph<PipelineNode>(CreateVertex(this, false));
            AddEdgesToGraph(returnGraph);

            return returnGraph;
        }

        protected override void ProcessCycle(ICycleData inCycleData)
        {
            // A new container is made for every cycle, so nothing written by one cycle is carried
            // into the next through this object.
            var newBusinessCycleData = new BusinessCycleData();
            try
            {
                // The handlers run in this fixed order on the same container. If one throws, the
                // remaining handlers are skipped and the cycle handler is not invoked.
                _singleContextAScanOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _singleContextCScanOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _aScanFormationOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _multiContextCScanEnvelopeOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _encoderDataOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _gateSynchronizationOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
                _minimumThicknessReadingsOutput.ProcessCycleData(newBusinessCycleData, inCycleData);
            }
            catch (Exception e)
            {
                DiagnosticSingleton.Instance.Logger.LogError("Exception caught while processing data component cycle in business layer.\r\n" +
                                                             $"   Details : {e.Message}.\r\n" +
                                                             $"   Stack trace : {e.StackTrace}", nameof(ProcessCycle)); 
                // A bare throw rethrows the exception with its original stack trace, so the caller
                // still sees the failure after it has been logged.
                throw;
            }

            // This is a separate try block so the log shows whether a failure came from building
            // the business data or from the handler that consumes it.
            try
            {
                // The handler is reached only when all seven outputs have finished without error.
                _cycleHandler.Invoke(newBusinessCycleData);
            }
            catch (Exception e)
            {
                DiagnosticSingleton.Instance.Logger.LogError("Exception caught while processing business cycle in model layer.\r\n" +
                                                             $"   Details : {e.Message}.\r\n" +
                                                             $"   Stack trace : {e.StackTrace}", nameof(ProcessCycle));
                throw;
            }
        }

        private void AddEdgesToGraph(DirectedMultiGraph<PipelineNode> graph)
        {
            AddEdgeToGraphIfNotEmpty(graph, _singleContextAScanOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _singleContextCScanOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _aScanFormationOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _multiContextCScanEnvelopeOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _encoderDataOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _gateSynchronizationOutput.GetOutputParameters());
            AddEdgeToGraphIfNotEmpty(graph, _minimumThicknessReadingsOutput.GetOutputParameters());
        }

        /// <summary>
        /// Outputs with no parameters add no vertex, so disabled or unconfigured handlers do not
        /// appear in the tree.
        /// </summary>
        private static void AddEdgeToGraphIfNotEmpty<T>(DirectedMultiGraph<PipelineNode> graph, IReadOnlyCollection<T> parameters)
        {
            if (parameters.Count != 0)
            {
                // The node records the parameter type's name and how many entries there are; it
                // describes the output but does not hold the parameters themselves.
                var outputNode = new OutputNode<T>{ParameterName = typeof(T).Name, ParameterCount = parameters.Count };
                graph.AddEdge(graph.Root, CreateVertex(outputNode, true));
            }
        }
        private static Vertex<PipelineNode> CreateVertex(object something, bool isDataDestinaion)
        {
            // Output vertices get a different description weight from the root, chosen only by the
            // data-destination flag.
            uint descriptionWeigth = isDataDestinaion ? 0x80000002u : 2u;
            return new Vertex<PipelineNode>(new PipelineNode(something, descriptionWeigth));
        }

        /// <summary>
        /// A lightweight descriptive node that stands for one output handler's parameter list in
        /// the pipeline tree.
        /// </summary>
        private class OutputNode<T> : IDescriptable
        {
            public string ParameterName { get; set; }
            public int ParameterCount { get; set; }

            public ISerializableDescription GetDescription()
            {
                var objectName = typeof(T).Name;
                // The dictionary key is the literal text "ParameterName", not the stored type
                // name. With three parameters, for example, the entry is "ParameterName" mapped to
                // a single value, "Count=3".
                var diagnosticValues = new Dictionary<string, IReadOnlyCollection<string>>{ { nameof(ParameterName), new[] { $"Count={ParameterCount}" } } };
                return new SerializableDescription(objectName, diagnosticValues, null);
            }
        }
    }
}
