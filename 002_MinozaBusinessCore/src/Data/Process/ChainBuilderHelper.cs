/*
 * Builds a chain of data-process nodes that hangs off a configuration node, and the calls must
 * come in a fixed order. SetStartingNode must come first. A WithDataLayerToBusinessConversion
 * overload then lazily creates the one shared cycle converter, adds it as an output of the
 * starting node and makes it the chain's tail. Each further With method links a new node after the
 * current tail through NextNode and makes that node the new tail, so nodes run in call order.
 * Converters and model-output disposables are collected along the way and returned by Build.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Data;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using IEncoder = Minoza.BusinessCore.Mechanical.IEncoder;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.Model.Inspection;

namespace Minoza.BusinessCore.Data.Process
{
    internal class ChainBuilderHelper
    {
        private ConfigurationNode _startingNodeToChainTo;
        private DataComponentToBusinessCycleConverter _dataComponentToBusinessCycleConverter;
        private IDataProcess _modelOutput;
        /// <summary>
        /// Tail of the chain, to which the next node is linked. It stays null until the cycle
        /// converter is chained, which is what EnsureFirstAPreviousNodeIsConfigured checks.
        /// </summary>
        private DataProcessChainableNode _previousNode;
        /// <summary>
        /// Holds the converters and any model-output disposable. Nodes linked by the position,
        /// missing-cycle and cycle-id methods are not added here.
        /// </summary>
        private readonly List<IDisposable> _disposableResources;

        /// <summary>
        /// Null until a WithDataLayerToBusinessConversion overload has run.
        /// </summary>
        public IWritableDataDestination CreatedDataLayerWritableDataDestination => _dataComponentToBusinessCycleConverter;

        public ChainBuilderHelper()
        {
            _disposableResources = new List<IDisposable>();
        }

        public ChainBuilderHelper SetStartingNode(ConfigurationNode dataComponentNodeToChainTo)
        {
            dataComponentNodeToChainTo.ThrowIfNull("dataComponentNodeToChainTo");

            // The cycle converter attaches to whichever starting node is set when the converter is
            // first created, so this node is fixed once.
            if (_startingNodeToChainTo != null)
            {
                throw new InvalidOperationException("Must be called only once.");
            }

            _startingNodeToChainTo = dataComponentNodeToChainTo;
            return this;
        }


        public ChainBuilderHelper WithDataLayerToBusinessConversion(EncoderConfiguration encoderConfiguration)
        {
            if (_startingNodeToChainTo == null)
            {
                throw new InvalidOperationException("Must be called after SetStartingNode method.");
            }

            // Both overloads share this converter; only the first call creates and chains it.
            DataComponentToBusinessCycleConverter cycleConverter = GetCycleConverter();

            var encoderIdentifiers = encoderConfiguration.EncoderIdentifiers;
            for (var index = 0; index < encoderIdentifiers.Count; index++)
            {
                var identifier = encoderIdentifiers[index];
                // Time identifiers get no position-values converter. Skipping them keeps index
                // equal to the position in EncoderIdentifiers, so [Time, X, Y] gives X index 1 and
                // Y index 2.
                if (identifier.Equals(EncoderIdentifier.TimeEncoderIdentifier))
                    continue;
                
                IEncoder encoder;
                // The encoder itself is not used; the lookup only checks that the identifier has
                // an encoder. Converters already added for earlier identifiers stay registered
                // when this throws.
                if (!encoderConfiguration.Encoding.Encoders.TryGetValue(identifier, out encoder))
                {
                    throw new ArgumentOutOfRangeException(string.Format("No {0} found with Identifier {1}", nameof(IEncoder), identifier));
                }

                var converter = new DataComponentPositionValuesToBusinessCycleConverter(index, identifier);
                _disposableResources.Add(converter);
                cycleConverter.AddConverter(converter);
            }

            return this;
        }

        public ChainBuilderHelper WithDataLayerToBusinessConversion(IContextIdConverter contextIdConverter, 
            PhasedArrayConventionalContextGroup contextGroup, MultiContextCScanDataConfiguration multiContextCScanDataConfiguration,
            uint bscanSourceId,
            int businessCycleOutputCScanIndex)
        {
            if (_startingNodeToChainTo == null)
            {
                throw new InvalidOperationException("Must be called after SetStartingNode method.");
            }

            DataComponentToBusinessCycleConverter cycleConverter = GetCycleConverter();
            // Read from developer settings on each call, so on the shared converter the last
            // call's value wins.
            cycleConverter.DisableWriteTo = DeveloperSettings.DeveloperSettingsFile.CurrentSettings.BusinessPipelineSettings.DisableHistoricalCScan;
            var converter = new DataComponentCScanValueToBusinessCycleConverter(
                index => contextIdConverter.ToDataComponent(contextGroup, index),
                multiContextCScanDataConfiguration,
                bscanSourceId, businessCycleOutputCScanIndex);
            converter.ObservablePipelineConfiguration = contextGroup;

            _disposableResources.Add(converter);
            cycleConverter.AddConverter(converter);

            return this;
        }
        
        public ChainBuilderHelper WithMissingCycleGeneration(IMissedDataCounter missingDataCounter)
        {
            EnsureFirstAPreviousNodeIsConfigured();
            
            MissingDataGenerator missingDataGenerator = new MissingDataGenerator(missingDataCounter);
            _previousNode.NextNode = missingDataGenerator;
            _previousNode = missingDataGenerator;
            
            // Registered so that the cycle converter can clear this generator. The converter field
            // is non-null here because _previousNode is set only once that converter exists.
            _dataComponentToBusinessCycleConverter.AddDataClearable(missingDataGenerator);
            
            return this;
        }

        public ChainBuilderHelper WithCycleIdToBusinessPositionConversion(IDataArea dataArea)
        {
            EnsureFirstAPreviousNodeIsConfigured();

            // Start, end and resolution are all converted to meters so the generator works in one
            // unit whatever units the data area uses.
            double scanStartInMeters = GetValueInMeter(dataArea.ScanStart);
            double scanEndInMeters = GetValueInMeter(dataArea.ScanEnd);
            double scanResolutionInMeters = GetValueInMeter(dataArea.ScanResolution);
            
            CycleIdToPatchPositionGenerator generator = new CycleIdToPatchPositionGenerator(
                scanStartInMeters,
                scanEndInMeters,
                scanResolutionInMeters);
            
            _previousNode.NextNode = generator;
            _previousNode = generator;

            return this;
        }

        public ChainBuilderHelper WithDataComponentEncoderToBusinessPositionConversion(
            EncoderConfiguration encoderConfiguration, bool useDataComponentPatchPositionForEncoderReadings)
        {
            EnsureFirstAPreviousNodeIsConfigured();

            // Links one position converter per identifier, in list order.
            foreach (var identifier in encoderConfiguration.EncoderIdentifiers)
            {
                // The check runs inside the loop, so converters for identifiers listed before a
                // time identifier are already linked when this throws.
                if (identifier.Equals(EncoderIdentifier.TimeEncoderIdentifier))
                {
                    throw new NotSupportedException("Time inspection not supported by this function. Use WithCycleIdToBusinessPositionConversion instead.");
                }

                DataComponentPositionsToBusinessPositions positionConverter;
                if (useDataComponentPatchPositionForEncoderReadings)
                {
                    var converter =
                        encoderConfiguration.Encoding.GetPatchPositionToDistanceConverter(identifier,
                            UnitType.Meter, encoderConfiguration.DataArea);
                    // Finds the axis mapped to this encoder. First throws
                    // InvalidOperationException if no axis maps to it.
                    positionConverter = new DataComponentPositionsToBusinessPositions(
                        encoderConfiguration.Encoding.AxisToEncoderMapping
                            .Where(kvp => kvp.Value.Value.Equals(identifier)).Select(kvp => kvp.Key).First(), identifier, converter);
                }
                else
                {
                    // Converts raw encoder readings to meters instead of going through
                    // data-component patch positions.
                    var converter = encoderConfiguration.Encoding.GetEncoderPositionToDistanceConverter(identifier,
                        UnitType.Meter, encoderConfiguration.DataArea, false);
                    positionConverter = new DataComponentPositionsToBusinessPositions(identifier, converter);
                }
                
                _previousNode.NextNode = positionConverter;
                _previousNode = positionConverter;
            }

            return this;
        }

        public IEnumerable<IDisposable> Build()
        {
            // Returns the live list, not a copy, so resources added by later calls also show up in
            // it.
            return _disposableResources;
        }
        
        private void EnsureFirstAPreviousNodeIsConfigured()
        {
            if (_previousNode == null)
            {
                throw new InvalidOperationException(
                    "Must call WithDataLayerToBusinessConversion before chaining business " +
                    "processes and model output.");
            }
        }

        private static double GetValueInMeter(IBoundedValue<double> value)
        {
            return UnitUtils.Convert(value.Value, value.Unit, UnitType.Meter);
        }

        private void ChainCycleConverter(DataComponentToBusinessCycleConverter converter)
        {
            // Wraps the shared cycle converter as an output of the starting node; the chain's tail
            // starts from that converter.
            var outputNode = new ConfigurationNode(new OutputConfiguration(_dataComponentToBusinessCycleConverter));
            _startingNodeToChainTo.Add(outputNode);
            _previousNode = _dataComponentToBusinessCycleConverter;
        }

        private DataComponentToBusinessCycleConverter GetCycleConverter()
        {
            // Lazy creation keeps one cycle converter per helper, however many conversion calls
            // are made.
            if (_dataComponentToBusinessCycleConverter == null)
            {
                _dataComponentToBusinessCycleConverter = new DataComponentToBusinessCycleConverter();
                ChainCycleConverter(_dataComponentToBusinessCycleConverter);
            }
            return _dataComponentToBusinessCycleConverter;
        }

        /// <summary>
        /// Links a model output after the tail without making it the new tail. The single-call
        /// check stops a second output from replacing the first.
        /// </summary>
        private ChainBuilderHelper ChainModelOutputs(DataProcessChainableNode modelOutputDataProcess,
            IDisposable modelOutputDisposable)
        {
            modelOutputDataProcess.ThrowIfNull(nameof(modelOutputDataProcess));
            
            EnsureFirstAPreviousNodeIsConfigured();

            if (_modelOutput != null)
            {
                throw new InvalidOperationException("Must be called only once.");
            }
            
            _modelOutput = modelOutputDataProcess;
            _previousNode.NextNode = modelOutputDataProcess;
            
            // A null disposable is skipped rather than added.
            if (modelOutputDisposable != null)
                _disposableResources.Add(modelOutputDisposable);
    
            return this;
        }
    }
}
