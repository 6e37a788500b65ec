namespace Minoza.BusinessCore.Pipeline.Factory
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using BaseUtil.Net.Data;

    using Minoza.BusinessCore.Extensions;
    using Minoza.BusinessCore.FullMatrixCapture;
    using Minoza.DataComponent;
    using Minoza.DataComponent.ProcessConfiguration;

    using BaseUtil.Net.Id;
    using Minoza.Model.UltrasoundTechnology.Gate;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Unit;
    using GateEventType = Minoza.DataComponent.GateEventType;

    internal static class FilterNodeCreator
    {
        /// <summary>
        /// Creates a configuration node chain filtering the supplied context, and selecting 1 or 2 gates depending on the specified parameters.
        /// </summary>
        /// <param name="sourceContextConfiguration">The context configuration containing the context, gate selection and condition details.</param>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="idGenerator">The identifier generator for the next available IDs.</param>
        /// <param name="idOffset">The identifier offset.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="optionalContextFilterSynchronizer">The optional synchronizer to be assigned to the context filter.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        public static ConfigurationNode CreateContextFilter(SourceContextConfiguration sourceContextConfiguration, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, IIdGenerator<uint> idGenerator, uint idOffset, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ContextFilterSynchronizer optionalContextFilterSynchronizer, out ConfigurationNode lastConfigurationNode)
        {
            // Only the Normal source returns a synchronizer; every other source type sets it to
            // null.
            switch (sourceContextConfiguration.Type)
            {
                case SourceContextConfiguration.SourceType.Normal:
                    return CreateNormalFilter(
                        phasedArrayConventionalContextGroup,
                        contextIdConverter,
                        sourceContextConfiguration.ContextId,
                        keepAScans,
                        keepCScans,
                        keepEncoders,
                        freq,
                        sourceContextConfiguration,
                        out optionalContextFilterSynchronizer,
                        out lastConfigurationNode);

                case SourceContextConfiguration.SourceType.Amplitude:
                    optionalContextFilterSynchronizer = null;
                    return CreateAmplitudeFilter(
                        sourceContextConfiguration.Condition,
                        phasedArrayConventionalContextGroup,
                        contextIdConverter,
                        keepAScans,
                        keepCScans,
                        keepEncoders,
                        freq,
                        out lastConfigurationNode);

                case SourceContextConfiguration.SourceType.Position:
                    optionalContextFilterSynchronizer = null;
                    return CreatePositionFilter(
                        sourceContextConfiguration.Condition,
                        sourceContextConfiguration.FirstGateId,
                        sourceContextConfiguration.FirstGateEventType,
                        phasedArrayConventionalContextGroup,
                        contextIdConverter,
                        keepAScans,
                        keepCScans,
                        keepEncoders,
                        freq,
                        idOffset,
                        out lastConfigurationNode);

                case SourceContextConfiguration.SourceType.Thickness:
                    optionalContextFilterSynchronizer = null;
                    return CreateThicknessFilter(
                        sourceContextConfiguration.Condition,
                        phasedArrayConventionalContextGroup,
                        contextIdConverter,
                        sourceContextConfiguration.FirstGateId,
                        sourceContextConfiguration.FirstGateEventType,
                        sourceContextConfiguration.SecondGateId,
                        sourceContextConfiguration.SecondGateEventType,
                        idGenerator,
                        idOffset,
                        keepAScans,
                        keepCScans,
                        keepEncoders,
                        freq,
                        out lastConfigurationNode);

                default:
                    // Source types other than the four handled here fail when the chain is built,
                    // not when data flows.
                    throw new NotImplementedException(string.Format("Chosen data source type ({0}) isn't supported yet. Coming soon (tm).", sourceContextConfiguration.Type));
            }
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group.
        /// </summary>
        /// <param name="idSet">The Id set for filtering.</param>
        /// <param name="keepAScans">if set to true [keep ascans].</param>
        /// <param name="keepCScans">if set to true [keep cscans].</param>
        /// <param name="keepEncoders">if set to true [keep encoders].</param>
        /// <param name="freq">The dequeue frequency.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain. To its target it needs to be attached a new chain based on the expected source type.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling, except it's target.</returns>
        public static ConfigurationNode CreateGroupFilter(ISwappableIdCollection idSet, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ConfigurationNode lastConfigurationNode)
        {
            ConfigurationNode firstConfigurationNode;

            ChainFilters(CreateGroupFilter(idSet, keepAScans, keepCScans, keepEncoders, freq), out firstConfigurationNode, out lastConfigurationNode);

            return firstConfigurationNode;
        }

        public static PipelineType ToPipelineType(PipelineConnectionQueueConfiguration.DequeueFrequency freq)
        {
            switch (freq)
            {
                case PipelineConnectionQueueConfiguration.DequeueFrequency.Acquisition:
                    return PipelineType.Acquisition;

                case PipelineConnectionQueueConfiguration.DequeueFrequency.Calibration:
                    return PipelineType.Calibration;

                case PipelineConnectionQueueConfiguration.DequeueFrequency.High:
                    return PipelineType.High;

                case PipelineConnectionQueueConfiguration.DequeueFrequency.LowSpeed:
                    return PipelineType.Low;

                default:
                    return PipelineType.NotDefined;
            }
        }

        /// <summary>
        /// Creates a configuration node chain filtering only the specified context.
        /// </summary>
        /// <param name="contextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="businessContextId">The business identifier of the desired context from the context group.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="sourceContextConfiguration">The context configuration containing the context selection and condition details.</param>
        /// <param name="optionalContextFilterSynchronizer">The optional synchronizer to be assigned to the context filter.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreateNormalFilter(IPhasedArrayConventionalContextGroup contextGroup, IContextIdConverter contextIdConverter, uint businessContextId, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, ISourceContextConfiguration sourceContextConfiguration, out ContextFilterSynchronizer optionalContextFilterSynchronizer, out ConfigurationNode lastConfigurationNode)
        {
            // With all three keep flags false the list is empty, and the chain then has no data
            // type node and starts at the ID filter.
            IList<DataTypeFilterConfiguration.DataTypes> dataTypes = CreateDataTypes(keepAScans, keepCScans, keepEncoders);

            uint uidContextId = contextIdConverter.ToDataComponent(contextGroup, businessContextId);

            PipelineType pipelineType = ToPipelineType(freq);
            // The ID filter holds a single context ID, translated from the business ID to the data
            // component ID.
            var contextFilters = CreateFilter(new SwappableIdCollection(uidContextId), pipelineType, dataTypes);

            ConfigurationNode firstConfigurationNode;
            ChainFilters(contextFilters, out firstConfigurationNode, out lastConfigurationNode);

            // The synchronizer receives the live ID collection of the ID filter, so that it can
            // swap the filtered context later by translating a new business index.
            optionalContextFilterSynchronizer = new ContextFilterSynchronizer(
                sourceContextConfiguration,
                contextFilters.IdFilterConfiguration.IDs,
                index => contextIdConverter.ToDataComponent(contextGroup, index));

            return firstConfigurationNode;
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group and selecting the contexts based on the supplied amplitude condition.
        /// </summary>
        /// <param name="sourceCondition">The source condition for the filter.</param>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreateAmplitudeFilter(SourceContextConfiguration.SourceCondition sourceCondition, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ConfigurationNode lastConfigurationNode)
        {
            // Amplitude sources support only the Maximum condition; any other condition throws.
            if (sourceCondition == SourceContextConfiguration.SourceCondition.Maximum)
            {
                return CreateHighestAmplitudeFilter(phasedArrayConventionalContextGroup, contextIdConverter, keepAScans, keepCScans, keepEncoders, freq, out lastConfigurationNode);
            }

            throw new NotImplementedException(string.Format("Chosen source condition ({0}) isn't supported yet for this source type.", sourceCondition));
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group and selecting the contexts based on the supplied position condition.
        /// </summary>
        /// <param name="sourceCondition">The source condition for the filter.</param>
        /// <param name="gateId">The gate ID.</param>
        /// <param name="gateEventType">Type of the gate event.</param>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="idOffset">The identifier offset.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreatePositionFilter(SourceContextConfiguration.SourceCondition sourceCondition, ushort gateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType gateEventType, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, uint idOffset, out ConfigurationNode lastConfigurationNode)
        {
            // Position sources support only the Minimum condition.
            if (sourceCondition == SourceContextConfiguration.SourceCondition.Minimum)
            {
                return CreateThinnestPositionFilter(phasedArrayConventionalContextGroup, contextIdConverter, gateId, gateEventType, keepAScans, keepCScans, keepEncoders, freq, idOffset, out lastConfigurationNode);
            }

            throw new NotImplementedException(string.Format("Chosen source condition ({0}) isn't supported yet for this source type.", sourceCondition));
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group and selecting the contexts based on the supplied thickness condition.
        /// </summary>
        /// <param name="sourceCondition">The source condition for the filter.</param>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="firstGateId">The first gate ID.</param>
        /// <param name="firstGateEventType">The first gate event type.</param>
        /// <param name="secondGateId">The second gate ID.</param>
        /// <param name="secondGateEventType">The second gate event type.</param>
        /// <param name="idGenerator">The identifier generator for the next available IDs.</param>
        /// <param name="idOffset">The identifier offset.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreateThicknessFilter(SourceContextConfiguration.SourceCondition sourceCondition, IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, ushort firstGateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType firstGateEventType, ushort secondGateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType secondGateEventType, IIdGenerator<uint> idGenerator, uint idOffset, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ConfigurationNode lastConfigurationNode)
        {
            // Thickness sources support only the Minimum condition.
            if (sourceCondition == SourceContextConfiguration.SourceCondition.Minimum)
            {
                return CreateThinnestCScanSpanFilter(phasedArrayConventionalContextGroup, contextIdConverter, firstGateId, firstGateEventType, secondGateId, secondGateEventType, idGenerator, idOffset, keepAScans, keepCScans, keepEncoders, freq, out lastConfigurationNode);
            }

            throw new NotImplementedException(string.Format("Chosen source condition ({0}) isn't supported yet for this source type.", sourceCondition));
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group and selecting the contexts with the highest amplitude.
        /// </summary>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreateHighestAmplitudeFilter(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ConfigurationNode lastConfigurationNode)
        {
            ConfigurationNode firstConfigurationNode;
            // C-scans are always kept here whatever keepCScans says, because the amplitude
            // selection that follows works on C-scan data.
            ChainFilters(CreateGroupFilter(phasedArrayConventionalContextGroup, contextIdConverter, keepAScans, keepCScans: true, keepEncoders: keepEncoders, freq: freq), out firstConfigurationNode, out lastConfigurationNode);

            // Selects one context, the highest C-scan amplitude on the advanced gate event.
            IdFilterConfiguration highestCScanAmpModifier = IdFilterConfiguration.CreateHighestCScanAmplitudeFilter(1, GateEventType.Peak);
            lastConfigurationNode = lastConfigurationNode.Chain(highestCScanAmpModifier);

            return firstConfigurationNode;
        }

        private static DataPipelineNodeFilters CreateGroupFilter(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq)
        {
            return CreateGroupFilter(phasedArrayConventionalContextGroup.CreateDataComponentContextIdSet(contextIdConverter), keepAScans, keepCScans, keepEncoders, freq);
        }

        private static DataPipelineNodeFilters CreateGroupFilter(ISwappableIdCollection swappableIdcollection, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq)
        {
            IList<DataTypeFilterConfiguration.DataTypes> dataTypes = CreateDataTypes(keepAScans, keepCScans, keepEncoders);
            PipelineType pipelineType = ToPipelineType(freq);
            return CreateFilter(swappableIdcollection, pipelineType, dataTypes);
        }

        /// <summary>
        /// Creates a configuration node chain filtering the translated context group and selecting the contexts with the thinnest position.
        /// </summary>
        /// <param name="phasedArrayConventionalContextGroup">The data context group.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="gateId">The gate ID.</param>
        /// <param name="gateEventType">Type of the gate event.</param>
        /// <param name="keepAScans">If true, keeps the A-scans.</param>
        /// <param name="keepCScans">If true, keeps the C-scans.</param>
        /// <param name="keepEncoders">If true, keeps the encoders.</param>
        /// <param name="freq">The pipeline queue frequency.</param>
        /// <param name="idOffset">The identifier offset.</param>
        /// <param name="lastConfigurationNode">The last configuration node of the generated chain.</param>
        /// <returns>The first configuration node of the generated chain. Its target properties are expected to be configured upon calling.</returns>
        private static ConfigurationNode CreateThinnestPositionFilter(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, ushort gateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType gateEventType, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, uint idOffset, out ConfigurationNode lastConfigurationNode)
        {
            ConfigurationNode firstConfigurationNode;
            // C-scans are forced on because the position correction and the thinnest-position
            // selection both read C-scans.
            ChainFilters(CreateGroupFilter(
                phasedArrayConventionalContextGroup,
                contextIdConverter,
                keepAScans,
                keepCScans: true,
                keepEncoders: keepEncoders,
                freq: freq), out firstConfigurationNode, out lastConfigurationNode);

            // Corrected C-scans are re-emitted under new IDs starting at idOffset; outputIds holds
            // those IDs for the selection filter below.
            ConfigurationNode positionCorrection = CreateTimeCorrectionNode(phasedArrayConventionalContextGroup, contextIdConverter, PositionCorrectionConfiguration.DataTypes.CScanPoint, idOffset, out ISwappableIdCollection outputIds);
            lastConfigurationNode = lastConfigurationNode.Chain(positionCorrection);

            // This uses the first context of the group as the base for mapping corrected IDs back
            // to data component IDs.
            uint firstContextId = contextIdConverter.ToDataComponent(phasedArrayConventionalContextGroup, phasedArrayConventionalContextGroup.Contexts[0].ID);

            IdFilterConfiguration cScanFilterConfiguration = IdFilterConfiguration.CreateThinnestCScanPositionFilter(gateId, Minoza.BusinessCore.Converters.EnumsConverter.GateEventTypeConverter.ConvertBack(gateEventType), outputIds);

            // Maps a corrected ID back to a source context ID. For example, with idOffset 1000 and
            // first context ID 5, ID 1003 maps to 8. This holds only if the group's data component
            // IDs are consecutive from the first context, in collection order.
            cScanFilterConfiguration.DataIdConverter = new IdFilterConfiguration.DataIdConverterHandler(id => id - idOffset + firstContextId);

            lastConfigurationNode = lastConfigurationNode.Chain(cScanFilterConfiguration);

            return firstConfigurationNode;
        }

        /// <summary>
        /// Builds a position correction node that re-keys each context of the group to idOffset + i
        /// and sets its cosine and delay coefficients.
        /// </summary>
        private static ConfigurationNode CreateTimeCorrectionNode(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, PositionCorrectionConfiguration.DataTypes type, uint idOffset, out ISwappableIdCollection ids)
        {
            uint[] newContextKeys = GenerateNewContextKeysForPostionCorrection(phasedArrayConventionalContextGroup.ContextCollection.Count, idOffset);

            IdCollectionFactory idSet = new IdCollectionFactory();
            // The range from first to last new key assumes the group has at least one context. An
            // empty group would make First() throw.
            idSet.AddRange(newContextKeys.First(), newContextKeys.Last());
            ids = idSet.CreateSwappableIdCollection();
            // The wedge delay is passed in seconds and converted to microseconds inside.
            return new ConfigurationNode(GenerateCoefficientsForPositionCorrection(phasedArrayConventionalContextGroup.ContextCollection, contextIdConverter, phasedArrayConventionalContextGroup.WedgeDelay.ValueIn(UnitType.Second), newContextKeys, type));
        }

        /// <summary>
        /// Generates the new unique context keys that are needed for this specific position correction, as different contexts will
        /// end up having the same ID (and therefor needing to be "discriminated" with these new-generated keys).
        /// This IDs are required to store the data within the manager, but the self-generated IDs may already be used.
        /// To ensure uniqueness, an offset is supplied and must be greater than the 
        /// maximum self-generated ID.
        /// </summary>
        private static uint[] GenerateNewContextKeysForPostionCorrection(int quantityToGenerate, uint idOffset)
        {
            // Keys are idOffset, idOffset+1, and so on. For example, 3 contexts with offset 1000
            // give 1000, 1001 and 1002. The cast wraps silently if idOffset + i passes
            // uint.MaxValue.
            return Enumerable.Range(0, quantityToGenerate).Select(i => (uint)(idOffset + i)).ToArray();
        }

        /// <summary>
        /// Generates the coefficients for position correction.
        /// </summary>
        /// <param name="contextCollection">The context collection.</param>
        /// <param name="contextIdConverter">The context ID converter.</param>
        /// <param name="wedgeDelay">The wedge delay.</param>
        /// <param name="newContextKeys">The new context keys.</param>
        /// <param name="dataType">Type of the data.</param>
        private static PositionCorrectionConfiguration GenerateCoefficientsForPositionCorrection(IContextCollection contextCollection, IContextIdConverter contextIdConverter, double wedgeDelay, IReadOnlyList<uint> newContextKeys, PositionCorrectionConfiguration.DataTypes dataType)
        {
            PositionCorrectionConfiguration configuration = new PositionCorrectionConfiguration();
            configuration.DataTypesCorrected.Add(dataType);

            // The factor converts degrees to radians on the refracted angle before it goes to
            // Math.Cos.
            double angleUnitConversionFactor = BaseUtil.Net.Unit.UnitUtils.GetConversionFactor(BaseUtil.Net.Unit.UnitType.Degree, BaseUtil.Net.Unit.UnitType.Radian);
            double timeConversionFactor = UnitUtils.GetConversionFactor(UnitType.Second, UnitType.Microsecond);

            // wedge delay
            double wedgeDelayInMicroseconds = wedgeDelay * timeConversionFactor;

            int contextIndex = 0;
            var correctionInfos = configuration.CorrectionInfos;

            // Destination keys are handed out in the enumeration order of Values, so the mapping
            // from source to key depends on that order.
            foreach (var context in contextCollection.Values)
            {
                // An entry that is not a Context gives null here and throws on the next line.
                var typedContext = context as Context;

                uint sourceId = contextIdConverter.ToDataComponent(typedContext.Identifier);
                
                // Dictionary Add throws if two contexts translate to the same source ID.
                correctionInfos.Add(
                    sourceId,
                    new ContextCorrectionInfo
                    {
                        DestinationId = newContextKeys[contextIndex++],
                        MultiplicationCoefficient = (float)Math.Cos(context.BeamPositioning.RefractedAngle * angleUnitConversionFactor),
                        TranslationOffset = (float)(-context.BeamDelay - wedgeDelayInMicroseconds)
                    });
            }

            return configuration;
        }

        private static ConfigurationNode CreateThinnestCScanSpanFilter(IPhasedArrayConventionalContextGroup phasedArrayConventionalContextGroup, IContextIdConverter contextIdConverter, ushort firstGateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType firstGateEventType, ushort secondGateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType secondGateEventType, IIdGenerator<uint> idGenerator, uint idOffset, bool keepAScans, bool keepCScans, bool keepEncoders, PipelineConnectionQueueConfiguration.DequeueFrequency freq, out ConfigurationNode lastConfigurationNode)
        {
            ConfigurationNode firstConfigurationNode;
            // C-scans are forced on because the span computation needs C-scan gate data.
            ChainFilters(CreateGroupFilter(
                phasedArrayConventionalContextGroup,
                contextIdConverter,
                keepAScans,
                keepCScans: true,
                keepEncoders: keepEncoders,
                freq: freq), out firstConfigurationNode, out lastConfigurationNode);

            ConfigurationNode cscanSpanCorrection = CreateTimeCorrectionNode(phasedArrayConventionalContextGroup, contextIdConverter, PositionCorrectionConfiguration.DataTypes.CScanPoint, idOffset, out ISwappableIdCollection outputIds);
            lastConfigurationNode = lastConfigurationNode.Chain(cscanSpanCorrection);

            CScanSpanConfiguration.Gate firstSpanGate = new CScanSpanConfiguration.Gate
            {
                GateId = firstGateId,
                EventType = Minoza.BusinessCore.Converters.EnumsConverter.GateEventTypeConverter.ConvertBack(firstGateEventType)
            };

            CScanSpanConfiguration.Gate secondSpanGate = new CScanSpanConfiguration.Gate
            {
                GateId = secondGateId,
                EventType = Minoza.BusinessCore.Converters.EnumsConverter.GateEventTypeConverter.ConvertBack(secondGateEventType)
            };

            CScanSpanConfiguration cscanSpan = new CScanSpanConfiguration(outputIds);

            // One new ID from the generator carries the span between the two gates. The selection
            // filter below picks the context by this ID.
            uint destinationId = idGenerator.GetNext();

            cscanSpan.Inputs.Add(new CScanSpanConfiguration.Input
            {
                DestinationId = destinationId,
                First = firstSpanGate,
                Second = secondSpanGate,
            });

            lastConfigurationNode = lastConfigurationNode.Chain(cscanSpan);

            IdFilterConfiguration cScanFilterConfiguration = IdFilterConfiguration.CreateThinnestCScanSpanFilter(destinationId, outputIds);

            // This maps a corrected ID to a zero-based context index, unlike the position filter,
            // which adds the first context ID. For example, with idOffset 1000, ID 1002 maps to 2.
            cScanFilterConfiguration.DataIdConverter = new IdFilterConfiguration.DataIdConverterHandler(id => id - idOffset);

            lastConfigurationNode = lastConfigurationNode.Chain(cScanFilterConfiguration);

            return firstConfigurationNode;
        }

        private static IList<DataTypeFilterConfiguration.DataTypes> CreateDataTypes(bool keepAScan, bool keepCScan, bool keepEncoders)
        {
            var dataTypes = new List<DataTypeFilterConfiguration.DataTypes>();

            if (keepAScan)
            {
                dataTypes.Add(DataTypeFilterConfiguration.DataTypes.AScan);
            }

            if (keepCScan)
            {
                dataTypes.Add(DataTypeFilterConfiguration.DataTypes.CScanData);
            }

            if (keepEncoders)
            {
                dataTypes.Add(DataTypeFilterConfiguration.DataTypes.Encoder);
            }

            return dataTypes;
        }

        private static DataPipelineNodeFilters CreateFilter(ISwappableIdCollection ids, PipelineType pipelineType, ICollection<DataTypeFilterConfiguration.DataTypes> dataTypes)
        {
            IdFilterConfiguration idFilterConfiguration = IdFilterConfiguration.CreateUserDefinedFilter(ids);

            DataPipelineNodeFilters dataPipelineNodeFilters = new DataPipelineNodeFilters
            {
                IdFilterConfiguration = idFilterConfiguration,
                IdFilter = new ConfigurationNode(idFilterConfiguration)
            };

            ConfigurationNode dataTypeNode = CreateDataTypeFilterConfiguration(pipelineType, dataTypes);

            if (dataTypeNode == null)
            {
                return dataPipelineNodeFilters;
            }

            dataPipelineNodeFilters.DataTypeFilter = dataTypeNode;

            return dataPipelineNodeFilters;
        }

        /// <summary>
        /// When a data type node exists it comes first, followed by the ID filter. The returned
        /// last node is always the one to chain further filters onto.
        /// </summary>
        private static void ChainFilters(DataPipelineNodeFilters dataPipelineNodeFilters, out ConfigurationNode firstConfigurationNode, out ConfigurationNode lastConfigurationNode)
        {
            if (dataPipelineNodeFilters.DataTypeFilter != null)
            {
                firstConfigurationNode = dataPipelineNodeFilters.DataTypeFilter;
                lastConfigurationNode = firstConfigurationNode.Chain(dataPipelineNodeFilters.IdFilter);
            }
            else
            {
                firstConfigurationNode = dataPipelineNodeFilters.IdFilter;
                lastConfigurationNode = dataPipelineNodeFilters.IdFilter;
            }
        }

        public static ConfigurationNode CreateDataTypeFilterConfiguration(PipelineType pipelineType, ICollection<DataTypeFilterConfiguration.DataTypes> dataTypes)
        {
            // An empty type list yields no node, so no data type filtering takes place.
            if (dataTypes.Count == 0)
            {
                return null;
            }

            return new ConfigurationNode(new DataTypeFilterConfiguration(pipelineType, dataTypes.ToArray()));
        }
    }

    internal class DataPipelineNodeFilters
    {
        public ConfigurationNode DataTypeFilter { get; set; }
        public IdFilterConfiguration IdFilterConfiguration { get; set; }
        public ConfigurationNode IdFilter { get; set; }
    }
}
