using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Programming.Cache;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.UltrasoundTechnology;
using SingleElement = Minoza.Model.UltrasoundTechnology.SingleElement;

namespace Minoza.BusinessCore.Programming
{
    /// <summary>
    /// Default implementation of <see cref="IConfigurationUpdater"/> interface.
    /// </summary>
    internal class DefaultConfigurationUpdater : IConfigurationUpdater
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DefaultConfigurationUpdater"/> class.
        /// </summary>
        /// <param name="destination"> Destination for configuration copy. </param>
        public DefaultConfigurationUpdater(IDataProgramming destination)
        {
            _destination = destination;
        }

        /// <summary>
        /// Updates the target <see cref="IDataProgramming"/> instance configuration from the source.
        /// </summary>
        /// <param name="source">   The source.  The configuration to copy. </param>
        /// <param name="sourceBusinessCore"> The <see cref="IBusinessCore"/> object that holds the source configuration. </param>
        public void UpdateFrom(IDataProgramming source, IBusinessCore sourceBusinessCore)
        {
            // bail out quickly from stupid input.
            if (source == _destination)
            {
                // Same instance: clearing the destination below would also wipe the source before
                // anything is read from it.
                return;
            }

            // The pulser and receiver sections are taken before Clear and Reset.
            // SynchronizeConnector writes the conventional indexes into these references.
            IDataProgramming destination = _destination;
            IDataLayerConfiguration config = destination.Configuration;
            IDataLayerPulserConfiguration pulserConfig = config.Pulser;
            IDataLayerReceiverConfiguration receiverConfig = config.Receiver;

            // destination initialization
            config.Clear();
            // From here on, every value is written onto an emptied destination. Anything the steps
            // below do not copy keeps its default.
            destination.Reset();

            // Synchronize connectors first because all of the others configurations need some connector details.
            SynchronizeConnector(source, destination, pulserConfig, receiverConfig);

            // Groups come after connectors because the group-connector relation and the connector
            // indexes look up connectors already created.
            ConfigureGroups(source, sourceBusinessCore);
            // The pulser voltage is keyed by a group's programming index, so it is written after
            // the group order has been set up.
            ConfigureConnectorVoltage(sourceBusinessCore, pulserConfig);

            // The interleave mode is a destination-wide setting, copied once and not per group.
            destination.SetInterleaveModeEnabled(source.GetInterleaveModeEnabled());

            // Encoders and the pace source have no dependency on groups and are copied after them.
            ConfigureEncoders(source, destination);
            // The data frame header is activated last, after the whole configuration has been
            // written.
            destination.ActivateDataFrameHeader();
        }

        private static void ConfigureEncoders(IDataProgramming source, IDataProgramming destination)
        {
            // Each encoder is rebuilt as a new DataLayerEncoder, so the destination list never
            // holds the source's encoder instances. The previous list is replaced as a whole.
            destination.Configuration.Encoders = source.Configuration.Encoders.Select(
                    encoder =>
                        new DataLayerEncoder
                        {
                            Identifier = encoder.Identifier,
                            Type = encoder.Type,
                            DirectionMode = encoder.DirectionMode,
                            Enabled = encoder.Enabled,
                            Polarity = encoder.Polarity,
                            Preset = encoder.Preset,
                            StepCount = encoder.StepCount,
                            ResetOnCount = encoder.ResetOnCount,
                        })
                .ToList();

            destination.Configuration.PaceSourceType = source.Configuration.PaceSourceType;
        }

        /// <summary>
        /// Configures the groups.
        /// </summary>
        /// <param name="source">    Source for the configuration. </param>
        /// <param name="sourceBusinessCore"> Business core holding the source configuration. </param>
        private void ConfigureGroups(IDataProgramming source, IBusinessCore sourceBusinessCore)
        {
            IDataLayerConfiguration sourceConfiguration = source.Configuration;
            IDataProgramming destination = _destination;
            IDataLayerConfiguration destConfiguration = destination.Configuration;
            // Sorting by ProgrammingIndex gives SwapGroups and the loop below the same group order
            // as the source, whatever order GetGroupIdentifiers returns.
            List<GroupIdentifier> listGroupIds = sourceConfiguration.GetGroupIdentifiers()
                                                                    .OrderBy(g => g.ProgrammingIndex).ToList();

            // Before we'll update destination's configurations we must to construct group order in
            // destination configuration similar to that in source data layer. It's important
            // because all subsequent configurations rely on group IDs in data layer.
            destConfiguration.SwapGroups(listGroupIds);

            // Updates active groups configuration of destination based on source's configuration.
            foreach (GroupIdentifier groupId in listGroupIds)
            {
                // Configure group - connector relation.
                ConfigureConnector(source, groupId, destination);

                // The context count is set before any per-context value, because the gate and
                // context loops run from 0 to contextQty - 1.
                uint contextQty = sourceConfiguration.GetContextQuantity(groupId);

                destConfiguration.SetContextQuantity(groupId, contextQty);

                // The beam formation type is set before the focal laws are applied for this group.
                destination.SetBeamFormationType(groupId, source.GetBeamFormationType(groupId));

                // Apply focal law configuration.
                ApplyLaws(sourceConfiguration, groupId, destConfiguration);

                destination.SetWedgeDelay(groupId, source.GetWedgeDelay(groupId));

                // This runs after ApplyLaws, so the programmed AScan start and range copied per
                // context overwrite what the law step filled in.
                ConfigureAScanParameters(source, groupId, contextQty, destination, sourceConfiguration,
                    destConfiguration);
            }

            // Group Id Count may be greater than the number of groups (under architectures especially). Group Id range
            // is related to the number of receiver elements. It must be synchronized, as un-coherent values would case
            // an acquisition error. If a too short range is observed, the AScan serializer throws an 
            // Assert that protects the I/O buffer integrity and the acquisition is stopped.
            ConfigureAScanLength(sourceBusinessCore, destConfiguration.AScan, destConfiguration.AScan, listGroupIds);
        }

        /// <summary>
        /// Per-group order matters: gates before contexts, because TCG and gate data share the
        /// context count. Group-level AScan start and range are written after the per-context
        /// values.
        /// </summary>
        private static void ConfigureAScanParameters(IDataProgramming source, GroupIdentifier groupId, uint contextCount, IDataProgramming destination, IDataLayerConfiguration srcConfig, IDataLayerConfiguration dstConfig)
        {
            IDataLayerAScanConfiguration srcAscan = srcConfig.AScan;
            IDataLayerCScanGateConfiguration srcCscan = srcConfig.CScanGate;
            IDataLayerPulserConfiguration srcPulser = srcConfig.Pulser;

            IDataLayerAScanConfiguration destAscan = dstConfig.AScan;
            IDataLayerCScanGateConfiguration destCscan = dstConfig.CScanGate;
            IDataLayerPulserConfiguration destPulser = dstConfig.Pulser;

            // Only the group technology decides this. The transceiver branch below also checks the
            // connector type.
            bool isConventionalGroup = source.GetGroupType(groupId) == Technology.ConventionalUltrasound;

            destAscan.SetRectification(groupId, srcAscan.GetRectification(groupId));
            destAscan.SetGain(groupId, srcAscan.GetGain(groupId));

            // Update TransceiverMode:
            if (source.GetGroupType(groupId) == Technology.ConventionalUltrasound && source.GetConnectorType(groupId) == Technology.ConventionalUltrasound)
            {
                //In Legacy the TransceiverMode for the UT is configured by channel and not by group
                int channelId = GetChannelFromGroup(source, groupId);
                // The channel is derived from the group's connector, so the connector relation
                // must already exist (ConfigureConnector runs first).
                destination.SetTransceiverModeUt(source.GetTransceiverModeUt(channelId), channelId);
            }
            else
            {
                destination.SetTransceiverMode(groupId, source.GetTransceiverMode(groupId));
            }

            ConfigureGates(source, srcConfig, groupId, dstConfig, destination, destCscan, srcCscan, contextCount);

            destAscan.SetAScanSynchronization(groupId, srcAscan.GetAScanSynchronization(groupId));

            ConfigureContexts(source, contextCount, isConventionalGroup, destination, groupId, dstConfig, srcConfig);

            // Requested start and range are also written per context in ConfigureContexts. This
            // group-level write comes after it.
            destAscan.SetPointsQuantity(groupId, srcAscan.GetPointsQuantity(groupId));
            destAscan.SetScaleFactor(groupId, srcAscan.GetScaleFactor(groupId));
            destAscan.SetRequestedAScanStart(groupId, srcAscan.GetRequestedAScanStart(groupId));
            destAscan.SetRequestedAScanRange(groupId, srcAscan.GetRequestedAScanRange(groupId));

            // The pulse width is copied together with its automatic flag, so an automatic width
            // stays automatic in the destination.
            destPulser.SetPulseWidth(groupId, srcPulser.GetPulseWidth(groupId), srcPulser.GetPulseWidthIsAutomatic(groupId));
            destPulser.SetPulserFrequency(groupId, srcPulser.GetPulserFrequency(groupId));

            destAscan.SetRejectionLevel(groupId, srcAscan.GetRejectionLevel(groupId));
            destAscan.SetVideoFilter(groupId, srcAscan.GetVideoFilter(groupId));
            destAscan.SetVideoFilterEnabled(groupId, srcAscan.GetVideoFilterEnabled(groupId));
            destAscan.SetAveragingFactor(groupId, srcAscan.GetAveragingFactor(groupId));
            destAscan.SetInterpolationEnabled(groupId, srcAscan.GetInterpolationEnabled(groupId));
        }

        /// <summary>
        /// At the only call site, srcAscan and dstAscan are the same destination AScan
        /// configuration, so requested values are read from what was just copied.
        /// </summary>
        private static void ConfigureAScanLength(IBusinessCore sourceBusinessCore, IDataLayerAScanConfiguration srcAscan, IDataLayerAScanConfiguration dstAscan, List<GroupIdentifier> listGroupIds)
        {
            // Its a specific case for Offline.AScanConfiguration.
            // In online, after the Validate() call on context groups,
            // the AscanStart and range are updated, so it's necessary
            // to recalculate them.
            // There is no connectors in Offline.


            if (dstAscan is Offline.AScanConfiguration)
            {
                // Offline AScan configurations are left as copied. The window recalculation below
                // applies to online ones only.
                return;
            }

            foreach (GroupIdentifier groupId in listGroupIds)
            {
                //Legacy group ID. For channel id. Need some work for architecture change on this part.
                IPhasedArrayConventionalContextGroup phasedArrayConventionalGroup = sourceBusinessCore.Devices.Items[0].ContextGroups[(int)groupId.ProgrammingIndex] as IPhasedArrayConventionalContextGroup;
                // The group is looked up on device 0 by ProgrammingIndex. A group that is not a
                // phased-array/conventional context group is skipped, and the groups after it are
                // still re-windowed.
                if (phasedArrayConventionalGroup == null)
                {
                    continue;
                }

                // Requested AScan values are in millimeters and SetInTime takes meters: a 50 mm
                // start becomes 0.05 m.
                double fromMmToMeterFactor = BaseUtil.Net.Unit.UnitUtils.GetConversionFactor(
                   BaseUtil.Net.Unit.UnitType.Millimeter, BaseUtil.Net.Unit.UnitType.Meter);

                double aScanStart = srcAscan.GetRequestedAScanStart(groupId) * fromMmToMeterFactor;
                double aScanRange = srcAscan.GetRequestedAScanRange(groupId) * fromMmToMeterFactor;
                int scaleFactor = srcAscan.GetScaleFactor(groupId);

                if (phasedArrayConventionalGroup.InspectionTechnique.Value == SingleElement.InspectionTechnique.Tofd)
                {
                    // In interface mode the AscanWindow automatically adjust the range to represent the true scan range
                    // Then automatically divide the config.range by 2 to get the scaling required for screen visualisation.
                    // Using ScaleFactor of 1 will prevent the range being wrongly relocated.
                    phasedArrayConventionalGroup.AScanWindow.SetInTime(aScanStart, aScanRange, 1, dstAscan);
                }
                else
                {
                    // Outside interface mode, the group's own scale factor is passed through
                    // unchanged.
                    phasedArrayConventionalGroup.AScanWindow.SetInTime(aScanStart, aScanRange, scaleFactor, dstAscan);
                }
            }
        }

        private static int GetChannelFromGroup(IDataProgramming source, GroupIdentifier groupId)
        {
            // For conventional UT, the channel id is a function of the connector id alone.
            return Capabilities.ConventionalConnectorCapabilities.GetChannelIdUTFromConnectorId(source.GetConnectorForGroup(groupId).Identifier);
        }

        private static void ConfigureGates(IDataProgramming source, IDataLayerConfiguration srcConfig, GroupIdentifier groupId, IDataLayerConfiguration dstConfig, IDataProgramming destination, IDataLayerCScanGateConfiguration dstCscan, IDataLayerCScanGateConfiguration srcCscan, uint contextCount)
        {
            // The gate quantity is written before any per-gate value, so that gate indexes 0 to
            // gateQty - 1 exist in the destination.
            uint gateQty = srcConfig.GetGateQuantity(groupId);
            dstConfig.SetGateQuantity(groupId, gateQty);
            // Gate-by-context is one flag for the whole destination. It is rewritten on every
            // group iteration with the same source value.
            bool gateIsByContext = source.GetGateIsByContext();
            destination.SetGateIsByContext(gateIsByContext);

            for (uint gate = 0; gate < gateQty; gate++)
            {
                // Gate configuration and the enabled state are per gate, shared by all contexts.
                dstCscan.SetGateConfiguration(groupId, gate, srcCscan.GetGateConfiguration(groupId, gate));
                dstCscan.SetGateEnabled(groupId, gate, srcCscan.GetGateEnabled(groupId, gate));
            }

            for (uint context = 0; context < contextCount; context++)
            {
                for (uint gate = 0; gate < gateQty; gate++)
                {
                    // These values are per context and per gate. Each pair (context, gate) is
                    // copied separately.
                    dstCscan.SetGateSynchronization(groupId, context, gate,
                        srcCscan.GetGateSynchronization(groupId, context, gate));
                    dstCscan.SetGateStart(groupId, context, gate, srcCscan.GetGateStart(groupId, context, gate));
                    dstCscan.SetGateWidth(groupId, context, gate, srcCscan.GetGateWidth(groupId, context, gate));
                    dstCscan.SetGateThreshold(groupId, context, gate,
                        srcCscan.GetGateThreshold(groupId, context, gate));
                    // The event type is per gate only, so the same value is rewritten once for
                    // every context.
                    dstCscan.SetGateEventType(groupId, gate, srcCscan.GetGateEventType(groupId, gate));
                    dstCscan.SetGatePeakType(groupId, context, gate, srcCscan.GetGatePeakType(groupId, context, gate));
                }
            }

            // It's mandatory to configure SignalPolarity after Threshold because the Positive polarity is the default.
            // In that case, the dstCscan.SetGateThreshold(..) don't write anything in the cache and SetGatePolarity(..)
            // can't change the threshold sign.
            for (uint context = 0; context < contextCount; context++)
            {
                for (uint gate = 0; gate < gateQty; gate++)
                {
                    // No source value is passed. The polarity is applied from the threshold and
                    // configuration already in the destination, which is why this loop comes after
                    // the one above.
                    dstCscan.SetGateSignalPolarity(groupId, context, gate);
                }
            }
        }

        private static void ConfigureContexts(IDataProgramming source, uint contextCount, bool isConventional, IDataProgramming destination, GroupIdentifier groupId, IDataLayerConfiguration dstConfig, IDataLayerConfiguration srcConfig)
        {
            IDataLayerAScanConfiguration destAscan = dstConfig.AScan;
            IDataLayerAScanConfiguration srcAscan = srcConfig.AScan;

            for (uint context = 0; context < contextCount; context++)
            {
                if (isConventional)
                {
                    // The beam angle is copied only for conventional groups. Phased-array angles
                    // come with the applied laws.
                    destination.SetBeamAngle(groupId, context, source.GetBeamAngle(groupId, context));
                }

                // This is read from the source, so the flag does not depend on the order in which
                // destination gates were written.
                bool isTcgSynchronized = GetIsTcgSynchronized(srcAscan, srcConfig.CScanGate, groupId, context);

                destination.SetBeamDelay(groupId, context, source.GetBeamDelay(groupId, context));

                // The beam gain and the sum gain (with its automatic flag) are per context.
                destAscan.SetBeamGain(groupId, context, srcAscan.GetBeamGain(groupId, context));
                destAscan.SetSumGain(groupId, context, srcAscan.GetSumGain(groupId, context),
                    srcAscan.GetSumGainIsAutomatic(groupId, context));
                // The TCG curve is stored together with its synchronization mode, as derived from
                // the source gates.
                destAscan.SetTimeCorrectedGainCurve(groupId, context,
                    srcAscan.GetTimeCorrectedGainCurve(groupId, context), isTcgSynchronized);

                // Every context gets the same group-level requested and programmed start and range
                // from the source.
                destAscan.SetRequestedAScanStart(groupId, context, srcAscan.GetRequestedAScanStart(groupId));
                destAscan.SetRequestedAScanRange(groupId, context, srcAscan.GetRequestedAScanRange(groupId));
                destAscan.SetProgrammedAScanStart(groupId, context, srcAscan.GetProgrammedAScanStart(groupId));
                destAscan.SetProgrammedAScanRange(groupId, context, srcAscan.GetProgrammedAScanRange(groupId));
            }
        }

        private static bool GetIsTcgSynchronized(IDataLayerAScanConfiguration srcAscan, IDataLayerCScanGateConfiguration srcCscan, GroupIdentifier groupId, uint contextId)
        {
            // Choice of 1 as the gate Id is not random, it is the AScan inspection gate.
            uint gateId = 1;
            // TCG is synchronized unless both the AScan and gate 1 are on main bang. For example,
            // AScan on main bang and gate 1 on another gate gives true; both on main bang gives
            // false.
            return !(srcAscan.GetAScanSynchronization(groupId).IsMainBang && srcCscan.GetGateSynchronization(groupId, contextId, gateId).IsMainBang);
        }

        private void ConfigureConnector(IDataProgramming source, GroupIdentifier groupId, IDataProgramming destination)
        {
            Technology technology = source.GetGroupType(groupId);
            // The connector and group types are set before the connector for the group is read
            // back, because that lookup depends on them.
            destination.SetConnectorAndGroupTypes(groupId, source.GetConnectorType(groupId), technology);

            ProbeAssemblyIdentifier connectorId = destination.GetConnectorForGroup(groupId);

            if (connectorId != null)
            {
                // The conventional receiver and pulser indexes are copied from the source
                // connector with the same identifier. This step is skipped when the group has no
                // connector.
                _destination.GetConnectors()[connectorId].ConventionalReceiverIndex = source.GetConnectors()[connectorId].ConventionalReceiverIndex;
                _destination.GetConnectors()[connectorId].ConventionalPulserIndex = source.GetConnectors()[connectorId].ConventionalPulserIndex;
            }

            // The relation uses the source's connector for the group, written after the indexes
            // above.
            destination.SetGroupConnectorRelation(groupId, source.GetConnectorForGroup(groupId));
            destination.SetVelocity(groupId, source.GetVelocity(groupId), source.GetVelocityReferenceContext(groupId));
        }

        /// <summary>
        /// applies the laws to target configuration from the source configuration if possible.
        /// </summary>
        /// <param name="srcConfig">   The source configuration. </param>
        /// <param name="groupId">   The group id. </param>
        /// <param name="dstConfig"> The target configuration to update with source laws if any. </param>
        private static void ApplyLaws(IDataLayerConfiguration srcConfig, GroupIdentifier groupId, IDataLayerConfiguration dstConfig)
        {
            // A null law configuration means the group has no applied laws. Nothing is applied and
            // the programmed range cache is not filled.
            FocalLaws.LawsConfiguration lawConfig = srcConfig.GetAppliedLawsConfiguration(groupId);
            if(lawConfig != null)
            {
                dstConfig.ApplyLawsConfiguration(lawConfig);
                // The programmed AScan range cache is refilled once the new laws are in place.
                dstConfig.AScan.FillProgrammedAScanRangeCache(groupId);
            }
        }

        /// <summary>
        /// Synchronizes the connector.
        /// </summary>
        /// <param name="source">               Source for the. </param>
        /// <param name="destination">          Destination for the. </param>
        /// <param name="dstPulser">   Pulser configuration into which we write the synchronized pulser index for conventional connectors. </param>
        /// <param name="dstReceiver"> Receiver configuration into which we write the synchronized receiver index for conventional connectors. </param>
        private static void SynchronizeConnector(IDataProgramming source, IDataProgramming destination, IDataLayerPulserConfiguration dstPulser, IDataLayerReceiverConfiguration dstReceiver)
        {
            // Loop through all connectors and configure the destination
            foreach (KeyValuePair<ProbeAssemblyIdentifier, CachedConnector> keyValuePair in source.GetConnectors())
            {
                // A connector with a parent is registered under it before its probes are
                // configured.
                if (keyValuePair.Value.ParentConnector != null)
                {
                    destination.SetConnectorConnectorRelation(keyValuePair.Value.ParentConnector, keyValuePair.Key);
                }

                if (keyValuePair.Value.ConventionalPulser != null)
                {
                    // A non-null conventional pulser requires both conventional indexes to be set.
                    // Casting a null index to uint throws, and probes of another type fail the
                    // cast.
                    destination.ConfigureConventionalProbes(
                        keyValuePair.Key,
                        (ConventionalProbe)keyValuePair.Value.ConventionalPulser,
                        (ConventionalProbe)keyValuePair.Value.ConventionalReceiver,
                        (uint)keyValuePair.Value.ConventionalPulserIndex,
                        (uint)keyValuePair.Value.ConventionalReceiverIndex);
                }

                // Indexes are configured whenever a pulser index exists, even if no conventional
                // probe is attached.
                if (keyValuePair.Value.ConventionalPulserIndex != null)
                {
                    ConfigureIndex(dstPulser, dstReceiver, keyValuePair);
                }

                if (keyValuePair.Value.PhasedArrayPulser != null)
                {
                    // A phased-array receiver that is not a PhasedArrayProbe fails the cast. A
                    // null receiver passes through as null.
                    destination.ConfigurePhasedArrayProbes(
                        keyValuePair.Key,
                        (PhasedArrayProbe)keyValuePair.Value.PhasedArrayPulser,
                        (PhasedArrayProbe)keyValuePair.Value.PhasedArrayReceiver);
                }
            }

            // The map is copied after the loop, once every connector has been configured in the
            // destination.
            destination.SetGroupConnectorMap(source.GetGroupConnectorMap());
        }

        private static void ConfigureIndex(IDataLayerPulserConfiguration dstPulser, IDataLayerReceiverConfiguration dstReceiver, KeyValuePair<ProbeAssemblyIdentifier, CachedConnector> srcConnector)
        {
            // If ConventionalReceiverIndex is not equal to ConventionalPulserIndex the pulser and receiver indexes are not synchronised.
            var codeSynchronized = (srcConnector.Value.ConventionalReceiverIndex == null ||
                                             srcConnector.Value.ConventionalReceiverIndex.Value == srcConnector.Value.ConventionalPulserIndex.Value);

            // Configure Conventional Pulser Index
            dstPulser.SetConventionalPulserIndex(srcConnector.Key, srcConnector.Value.ConventionalPulserIndex.Value,
                                            codeSynchronized);

            // Configure Conventional Receiver Index
            if (codeSynchronized == false && srcConnector.Value.ConventionalReceiverIndex != null)
            {
                // A separate receiver index is written only when it differs from the pulser index.
                dstReceiver.SetReceiverIndex(srcConnector.Key, srcConnector.Value.ConventionalReceiverIndex.Value);
            }
        }

        /// <summary>
        /// Configure the pulse voltage to be used with the pulser (code common to IvGroups and PaGroups)
        /// </summary>
        /// <param name="sourceBusinessCore">   Source of the configuration </param>
        /// <param name="dstPulser">            Pulser configuration into which we write the appropriate pulser voltage </param>
        private static void ConfigureConnectorVoltage(IBusinessCore sourceBusinessCore, IDataLayerPulserConfiguration dstPulser)
        {
            // deal with phased array part
            IDevice coreDevice = sourceBusinessCore.Devices.Items[0];

            // try to get the pulser voltage
            IContextGroup phasedGroup = GetFirstGroupUsingConnectorTechnology(coreDevice.ContextGroups, Technology.PhasedArrayUltrasound);
            // The voltage goes only to the first phased-array group found. No phased-array group
            // means no phased-array voltage is written.
            if (phasedGroup != null)
            {
                // Simulation groups get no pulser voltage.
                if(phasedGroup.GroupTechnology != Technology.FullMatrixCaptureUltrasound)
                {
                    bool isThereAConnector = coreDevice.PhasedArrayTechnology.Connectors.Values.ToList().Any();
                    // A voltage is written only if the device has at least one phased-array
                    // connector.
                    if (isThereAConnector)
                    {
                        double pulserVoltage = coreDevice.PhasedArrayTechnology.PulserVoltage.Value;
                        dstPulser.SetPhasedArrayPulserVoltage((int)phasedGroup.GroupIdentifier.ProgrammingIndex, pulserVoltage);
                    }
                }
            }

            // deal with conventional part
            IContextGroup conventionalGroup = GetFirstGroupUsingConnectorTechnology(coreDevice.ContextGroups, Technology.ConventionalUltrasound);
            if (conventionalGroup != null)
            {
                // The same rule applies to the conventional side: at least one probe assembly must
                // exist, and only the first conventional group is written.
                bool isThereAConnector = coreDevice.ConventionalTechnology.ProbeAssemblies.Values.ToList().Any();
                if (isThereAConnector)
                {
                    double pulserVoltage = coreDevice.ConventionalTechnology.PulserVoltage.Value;
                    dstPulser.SetConventionalPulserVoltage((int)conventionalGroup.GroupIdentifier.ProgrammingIndex, pulserVoltage);
                }
            }

        }

        /// <summary>
        /// Returns the first group we find that uses the specified connector technology within the given contextGroupList.
        /// </summary>
        /// <param name="contextGroupList">           List of groups we should search (can be an empty list). </param>
        /// <param name="connectorTechnology"> Group must use this connector technology. </param>
        /// <returns> The IContextGroup that you wanted... or null if no such group is found. </returns>
        private static IContextGroup GetFirstGroupUsingConnectorTechnology(IContextGroupList contextGroupList, Technology connectorTechnology)
        {
            // Returns the first match in enumeration order. An empty list yields null.
            foreach (IContextGroup ctxGroup in contextGroupList)  // not using LINQ to avoid heap allocation of unnamed class that LINQ would generate.
            {
                if (ctxGroup.ConnectorTechnology == connectorTechnology)
                {
                    // we can use the first one we find
                    return ctxGroup;
                }
            }

            return null;
        }

        private readonly IDataProgramming _destination;
    }
}
