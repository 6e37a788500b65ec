/*
 * Fills the total focusing method part of a GPU buffer configuration with one TfmGroupDefinition
 * per TFM context group. Each definition gets the group's contexts as data-layer column ids, a
 * swappable current-column id and gate definitions computed from gate A and the group's
 * computation zone. When a scan configuration matches the group, handlers keep the column id and
 * gates current, and their unsubscribe actions are returned. TfmBufferDefinition is assigned even
 * when no TFM group exists.
 */
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.DataComponent;
using Minoza.DataComponent.GpuBuffer;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    /// <summary>
    /// Set of methods specialised in Totoal focusing Method scan GPU buffer creation
    /// </summary>
    internal static class TfmScanGpuBufferConfigurator
    {
        /// <summary>
        /// Creates a TfmGroupDefinition for each TFM group and affects them to GpuBuffer
        /// </summary>
        /// <param name="gpuBufferConfiguration">GpuBufferConfiguration to be filled</param>
        /// <param name="contextGroups">List of all contexts groups</param>
        /// <param name="tfmConfigurations">TFM configurations</param>
        /// <param name="contextIdConverter">Id converter</param>
        /// <returns>List of all unregister actions</returns>
        public static IEnumerable<Action> Configure(GpuBufferConfiguration gpuBufferConfiguration, IContextGroupList contextGroups, ICollection<ITotalFocusingMethodScanConfiguration> tfmConfigurations, IContextIdConverter contextIdConverter)
        {
            // List of all events to do while Disable
            var unregisterActions = new List<Action>();

            // List of all Tfm buffer definition for GpuBuffer
            HashSet<TfmGroupDefinition> tfmGroupDefinitions = new HashSet<TfmGroupDefinition>();

            // Configure TFM
            foreach (var tfmGroup in contextGroups.OfType<ITotalFocusingMethodContextGroup>())
            {
                // Read only ids
                ReadOnlyIdCollection columnIds = CreateDataLayerColumnsListFromGroup(tfmGroup, contextIdConverter);

                uint dataId = tfmGroup.GroupIdentifier.Identifier;
                uint programmingIndex = tfmGroup.GroupIdentifier.ProgrammingIndex;

                // A configuration matches only if its data type includes at least one of the end,
                // top or side TFM views and its GroupDataID equals the group's ID.
                ITotalFocusingMethodScanConfiguration tfmConfiguration = tfmConfigurations.FirstOrDefault(x => (x.DataType & (GpuDataType.TfmEndData | GpuDataType.TfmTopData | GpuDataType.TfmSideData)) != 0 && x.GroupDataID == tfmGroup.ID);

                // With no matching configuration, the current column is fixed at the group's first
                // column id; otherwise it starts at the configuration's column index, converted to
                // a data-layer id.
                ISwappableIdCollection swappableId = (tfmConfiguration == null) ? IdCollectionFactory.CreateSwappableIdCollection(columnIds.First()) : GetSwappableId(tfmGroup.GroupIdentifier, tfmConfiguration, contextIdConverter);

                TfmGroupDefinition definition = new TfmGroupDefinition(programmingIndex, dataId, columnIds, swappableId)
                {
                    Enable = true,
                    RequestedDataType = GpuDataType.AscanData | GpuDataType.TfmEndData | GpuDataType.TfmTopData | GpuDataType.TfmSideData | GpuDataType.TfmTopGateData | GpuDataType.TfmSideGateData
                };

                // Gate definitions are computed once here from the current gates, and again on
                // each gate A change only when a configuration matched.
                definition.UpdateGatesDefinitions(EnumerateGateDefinitions(tfmGroup).ToArray());

                // TFM may not exist so TFM configuration may be null
                if (tfmConfiguration != null)
                {
                    // Register to data index changed (BscanPositionChanged)
                    unregisterActions.Add(RegisterToColumnIndexChangedEvent(tfmConfiguration, swappableId, contextIdConverter));

                    // Register to gates change
                    unregisterActions.Add(RegisterToGateChangedEvents(tfmGroup, definition));
                }

                // Validation
                definition.Validate();

                // Final
                tfmGroupDefinitions.Add(definition);
            }

            // Replaces any earlier TFM definition, with an empty list when there are no TFM
            // groups.
            gpuBufferConfiguration.TfmBufferDefinition = new TfmBufferDefinition(tfmGroupDefinitions.ToList());
            return unregisterActions;
        }

        private static ISwappableIdCollection GetSwappableId(GroupIdentifier group, ITotalFocusingMethodScanConfiguration tfmConfiguration, IContextIdConverter converter)
        {
            // Converts using the configuration's group data id and column index, the same
            // conversion the column change handler repeats later.
            return IdCollectionFactory.CreateSwappableIdCollection(converter.ToDataComponent((uint)tfmConfiguration.GroupDataID, (uint)tfmConfiguration.ColumnIndex.ColumnIndex));
        }

        private static Action RegisterToColumnIndexChangedEvent(ITotalFocusingMethodScanConfiguration tfmConfiguration, ISwappableIdCollection ids, IContextIdConverter converter)
        {
            // On each column index change, the first id is replaced with the newly selected
            // column's data-layer id.
            EventHandler configurationColumnIndexChanged = (sender, args) => ids.Swap(ids.First, converter.ToDataComponent((uint)tfmConfiguration.GroupDataID, (uint)tfmConfiguration.ColumnIndex.ColumnIndex));

            tfmConfiguration.ColumnIndex.SourceChanged += configurationColumnIndexChanged;
            return () => tfmConfiguration.ColumnIndex.SourceChanged -= configurationColumnIndexChanged;
        }

        private static Action RegisterToGateChangedEvents(ITotalFocusingMethodContextGroup businessGroup, TfmGroupDefinition groupDefinition)
        {
            // No-op seed delegate; each gate A subscription adds its own unsubscribe call, so
            // invoking the result detaches them all.
            Action unregisterAllCallbacks = () => { };

            // Register to changes on the new gates
            foreach (IBoxGate gate in businessGroup.Gates)
            {
                // Only gate 1 is supported
                if (gate.Id != GateID.A)
                {
                    continue;
                }

                // A change to any gate A recomputes the whole gate definition array, not only the
                // entry for the gate that changed.
                Action gateChanged = () => groupDefinition.UpdateGatesDefinitions(EnumerateGateDefinitions(businessGroup).ToArray());
                gate.Changed += gateChanged;
                // The foreach variable is fresh on each iteration, so each unsubscribe lambda
                // detaches from its own gate.
                unregisterAllCallbacks += () => gate.Changed -= gateChanged;
            }
            return unregisterAllCallbacks;
        }

        private static ReadOnlyIdCollection CreateDataLayerColumnsListFromGroup(ITotalFocusingMethodContextGroup group, IContextIdConverter converter)
        {
            // Column ids follow the order of group.Contexts, each converted from business to
            // data-layer id.
            return new ReadOnlyIdCollection(group.Contexts.Select(c => converter.ToDataComponent(group, c.ID)));
        }

        private static IEnumerable<TfmGateDefinition> EnumerateGateDefinitions(ITotalFocusingMethodContextGroup tfmGroup)
        {
            // Only gate_1 supported
            foreach (var gate in tfmGroup.Gates)
            {
                if (gate.Id != Model.UltrasoundTechnology.Gate.GateID.A)
                {
                    continue;
                }

                // The pixel parameter is passed as zero, and the zone is converted against the
                // group's ComputationZone before the definition is built.
                IndexDepthZoneParameters indexDepthZoneParameters = new IndexDepthZoneParameters(gate.IndexStart, gate.IndexEnd, gate.DepthStart, gate.DepthEnd, 0); // Ignore pixel
                DataCursorsZoneHelper helper = new DataCursorsZoneHelper();
                ZoneParams calculatedZoneParams = helper.CalculateCursorsZoneParams(tfmGroup.ComputationZone, indexDepthZoneParameters);
                // The iterator is lazy, so callers use ToArray to evaluate it against the gate
                // values current at that moment.
                yield return new TfmGateDefinition(GateIdToTfmGateId(gate.Id), gate.Enabled, calculatedZoneParams.IndexStart, calculatedZoneParams.IndexEnd, calculatedZoneParams.DepthStart, calculatedZoneParams.DepthEnd);
            }
        }

        private static TfmGateId GateIdToTfmGateId(GateID gateId)
        {
            if (gateId == GateID.A)
            {
                return TfmGateId.A;
            }

            // Only gate A maps; both shown callers skip every other gate before calling this.
            throw new NotSupportedException($"Invalid or unsupported gate ID '{gateId}'");
        }
    }
}
