/*
 * Fills the phased array part of a GPU buffer configuration with one PaGroupDefinition per
 * conventional phased array context group. For each group it finds the B-scan and C-scan
 * configurations that carry the group's data id. It then builds the definition from the group's
 * contexts, converted to data-layer ids, and from data-type masks derived from TOFD, raster and
 * formation type. When a B-scan configuration exists, it subscribes handlers that keep the
 * definition's current context, merged B-scan range and index filter in step with the business
 * model. It returns the matching unsubscribe actions for the caller to run on disposal.
 */
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Calibration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline.Factory.GpuNode
{
    internal static class PaGpuBufferConfigurator
    {
        /// <summary>
        /// Creates a PaGroupDefinition and affects it to GpuBuffer
        /// </summary>
        /// <param name="gpuBufferConfiguration">GpuBufferConfiguration to be filled </param>
        /// <param name="paConfigurations">List of all PaConfigurations (Bscan / Cscan /...) </param>
        /// <param name="contextGroups">List of all contexts groups </param>
        /// <param name="contextIdConverter">Id converter </param>
        /// <returns>List of all unregister actions </returns>
        public static IEnumerable<Action> Configure(GpuBufferConfiguration gpuBufferConfiguration, List<IPhaseArrayConfiguration> paConfigurations, IContextGroupList contextGroups, IContextIdConverter contextIdConverter)
        {
            // Check for null config
            if (gpuBufferConfiguration == null)
            {
                // Only the target configuration is checked here; the other arguments are used
                // unchecked below.
                throw new ArgumentNullException();
            }

            // List of all events to do while Disable
            var unregisterActions = new List<Action>();

            // List of all Pa buffer definition for GpuBuffer
            var paBufferDefinitions = new List<PaGroupDefinition>();

            // Select specific PaConfiguration lists desired for calculations
            List<IPhaseArrayConfiguration> allBScanConfigurations = paConfigurations.Where(t => t.GetType() == typeof(BScanConfiguration)).ToList();
            // The filters compare exact runtime types, so a subclass of BScanConfiguration or
            // MultiContextCScanDataConfiguration is left out of both lists.
            List<IPhaseArrayConfiguration> allCScanConfigurations = paConfigurations.Where(t => t.GetType() == typeof(MultiContextCScanDataConfiguration)).ToList();

            // Configure PA
            foreach (var group in contextGroups.OfType<IPhasedArrayConventionalContextGroup>())
            {
                // Get Group Data identifier
                uint groupDataId = group.GroupIdentifier.Identifier;

                // Get configurations
                BScanConfiguration bscanConfiguration = GetBscanConfiguration(groupDataId, allBScanConfigurations);
                // Either lookup can return null; a group with no C-scan configuration gets no
                // gates, and one with no B-scan configuration gets no event subscriptions.
                MultiContextCScanDataConfiguration cscanConfiguration = GetCscanConfiguration(groupDataId, allCScanConfigurations);

                // Create a GroupDefinition from Configurations
                PaGroupDefinition definition = CreateDataLayerGroupDefinition(group, cscanConfiguration, contextIdConverter, bscanConfiguration, gpuBufferConfiguration.IsRaster);

                // Add Definition to list
                paBufferDefinitions.Add(definition);
                // The C-scan configuration is handed the definition just created, after it was
                // built with that configuration's gates.
                cscanConfiguration?.SetDataGroupConfiguration(definition);

                // Handle BScan specific parameters
                if (bscanConfiguration != null)
                {
                    // Filter axis index
                    definition.IndexAxisFilter = bscanConfiguration.IndexPosition.IndexPosition;

                    // Three handlers are registered per B-scan group, and each contributes its own
                    // unsubscribe action to the returned list.
                    unregisterActions.Add(RegisterBScanContextChangeEvent(bscanConfiguration, groupDataId, definition.CurrentContextId, contextIdConverter));
                    unregisterActions.Add(RegisterBScanContextRangeChangeEvent(group, definition, contextIdConverter));
                    Action unregisterIndexPositionChange = RegisterIndexPositionChangeEvent(bscanConfiguration, definition);
                    unregisterActions.Add(unregisterIndexPositionChange);
                }
            }

            // Create the pa buffer
            if (paBufferDefinitions.Count > 0)
            {
                // With no conventional PA group, PaBufferDefinition is left as it was instead of
                // being set to an empty definition.
                gpuBufferConfiguration.PaBufferDefinition = new PaBufferDefinition(paBufferDefinitions);
            }

            // Empty when no group has a B-scan configuration.
            return unregisterActions;
        }

        /// <summary>
        /// Builds the definition from the group state at call time. Context ids keep the
        /// ContextCollection order, while beam offsets and refracted angles follow group.Contexts.
        /// Gates stay null without a C-scan configuration. The merged B-scan range is converted
        /// from business to data-layer context ids, and later changes go through
        /// RegisterBScanContextRangeChangeEvent using the same conversion.
        /// </summary>
        private static PaGroupDefinition CreateDataLayerGroupDefinition(IPhasedArrayConventionalContextGroup group, MultiContextCScanDataConfiguration cscanConfiguration, IContextIdConverter contextIdConverter, BScanConfiguration bscanConfiguration, Boolean isRaster)
        {
            // Read only ids
            ReadOnlyIdCollection contextIds = CreateDataLayerContextListFromGroup(group, contextIdConverter);

            // Swappable ids
            ISwappableIdCollection swappableIds = CreateDataLayerSwappableIdFromGroup(bscanConfiguration, contextIdConverter, contextIds.FirstOrDefault());

            // Gates
            List<CscanGateDefinition> gates = cscanConfiguration?.CreateGatesSource(new MultiContextThicknessToTimeConverter(group));

            // Datatype
            GpuDataType dataType = AllowedDataTypeMask(group, isRaster);

            // Gate beam positions
            List<double> beamPrimaryOriginOffsetsInMm = group.Contexts.Select(c => c.BeamPositioning.BeamPrimaryOffset).ToList();

            // Gate beam refractions
            List<double> refractions = group.Contexts.Select(c => c.BeamPositioning.RefractedAngle).ToList();

            // Create
            PaGroupDefinition definition = new PaGroupDefinition(
                group.GroupIdentifier.ProgrammingIndex,
                group.GroupIdentifier.Identifier,
                dataType,
                contextIds,
                swappableIds,
                beamPrimaryOriginOffsetsInMm,
                refractions,
                group.Velocity.TotalVelocity.Value,
                group.AScanWindow.CompressedPointResolutionInSecond,
                gates)
            {
                Enable = true,
                RequestedDataType = RequestedDataTypeMask(group, isRaster)
            };

            // MergedBScanWindow
            int firstBscanMergedId = (int)contextIdConverter.ToDataComponent(group, (uint)group.MergedBScanWindow.FirstContextId);
            int lastBscanMergedId = (int)contextIdConverter.ToDataComponent(group, (uint)group.MergedBScanWindow.LastContextId);
            // Sets the initial range; without this, the range would only be set when the first
            // ContextRangeChanged event fires.
            definition.BscanMergedDefinition.UpdateContextRange(firstBscanMergedId, lastBscanMergedId);

            return definition;
        }

        /// <summary>
        /// Example: a non-TOFD linear group outside raster mode gets Ascan, Bscan, Sscan, Cscan and
        /// BscanMerged, while a TOFD group gets only Ascan, Bscan and Sscan.
        /// </summary>
        private static GpuDataType AllowedDataTypeMask(IPhasedArrayConventionalContextGroup group, Boolean isRaster)
        {
            const GpuDataType allowedDataOrAmplitudeOrTof = GpuDataType.AscanData | GpuDataType.BscanData | GpuDataType.SscanData;
            GpuDataType dataType = allowedDataOrAmplitudeOrTof;

            if (!group.IsTofd)
            {
                // TOFD groups never allow C-scan data.
                dataType |= GpuDataType.CscanData;
            } 

            if (CanHaveBscanMerged(group, isRaster))
            {
                dataType |= GpuDataType.BscanMerged;
            }
            
            return dataType;
        }

        /// <summary>
        /// Raster mode or a TOFD group rules merged B-scan out before the formation type is
        /// checked; any formation type not listed below also returns false.
        /// </summary>
        private static Boolean CanHaveBscanMerged(IPhasedArrayConventionalContextGroup group, Boolean isRaster)
        {
            if (isRaster)
            {
                return false;
            } 
            if (group.IsTofd)
            {
                return false;
            }
            switch (group.FormationType)
            {
                case FormationType.Linear:
                case FormationType.Compound:
                case FormationType.Sectorial:
                case FormationType.Custom:
                    return true;
                default:
                    return false;
            }
        }

        private static GpuDataType RequestedDataTypeMask(IPhasedArrayConventionalContextGroup group, Boolean isRaster)
        {
            // Requested equals allowed minus A-scan, so for the non-TOFD linear example this gives
            // Bscan, Sscan, Cscan and BscanMerged.
            return AllowedDataTypeMask(group, isRaster) & ~GpuDataType.AscanData;
        }

        private static ReadOnlyIdCollection CreateDataLayerContextListFromGroup(IPhasedArrayConventionalContextGroup group, IContextIdConverter converter)
        {
            List<uint> idList = new List<uint>();
            foreach (KeyValuePair<uint, IContext> context in group.ContextCollection)
            {
                // Get business id
                uint contextId = context.Value.ID;

                // Convert business id to data layer id
                uint convertedContextId = converter.ToDataComponent(group, contextId);

                // Add context id in DataLayer id list
                idList.Add(convertedContextId);
            }
            return new ReadOnlyIdCollection(idList);
        }

        private static ISwappableIdCollection CreateDataLayerSwappableIdFromGroup(BScanConfiguration bscanConfiguration, IContextIdConverter converter, uint defaultId)
        {
            // Without a B-scan configuration, the swappable collection starts at the group's first
            // data-layer context id; otherwise it starts at the id of the context the B-scan
            // shows, converted using its group data id.
            return IdCollectionFactory.CreateSwappableIdCollection(bscanConfiguration == null ? defaultId : converter.ToDataComponent(bscanConfiguration.GroupDataID, (uint)bscanConfiguration.Context.ContextId));
        }

        private static BScanConfiguration GetBscanConfiguration(uint groupId, IEnumerable<IPhaseArrayConfiguration> paConfigurations)
        {
            foreach (IPhaseArrayConfiguration config in paConfigurations)
            {
                // The list was filtered to exact BScanConfiguration instances, so the cast
                // succeeds for any match and only the first matching group id is used.
                if (config.GroupDataID == groupId)
                {
                    // Found
                    return config as BScanConfiguration;
                }
            }

            // Not found
            return null;
        }

        private static MultiContextCScanDataConfiguration GetCscanConfiguration(uint groupId, IEnumerable<IPhaseArrayConfiguration> paConfigurations)
        {
            foreach (IPhaseArrayConfiguration config in paConfigurations)
            {
                // As with the B-scan lookup, the input holds only exact
                // MultiContextCScanDataConfiguration instances, so a match casts without becoming
                // null.
                if (config.GroupDataID == groupId)
                {
                    // Found
                    return config as MultiContextCScanDataConfiguration;
                }
            }

            // Not found
            return null;
        }

        private static Action RegisterBScanContextChangeEvent(BScanConfiguration bScanConfiguration, uint contextGroupId, ISwappableIdCollection ids, IContextIdConverter converter)
        {
            // On each context change, the first id is replaced with the newly selected context's
            // data-layer id, reading the context again at event time.
            EventHandler Bscan_Context_SourceChanged = (sender, args) => ids.Swap(ids.First, converter.ToDataComponent(contextGroupId, (uint)bScanConfiguration.Context.ContextId));

            bScanConfiguration.Context.SourceChanged += Bscan_Context_SourceChanged;
            return () => { bScanConfiguration.Context.SourceChanged -= Bscan_Context_SourceChanged; };
        }

        private static Action RegisterIndexPositionChangeEvent(BScanConfiguration bscanConfiguration, PaGroupDefinition groupDefinition)
        {
            // Copies the index position into the definition each time the source changes, matching
            // the value set when the definition was created.
            EventHandler handler = (sender, args) => groupDefinition.IndexAxisFilter = bscanConfiguration.IndexPosition.IndexPosition;

            bscanConfiguration.IndexPosition.SourceChanged += handler;
            Action unregister = () => bscanConfiguration.IndexPosition.SourceChanged -= handler;
            return unregister;
        }

        private static Action RegisterBScanContextRangeChangeEvent(IPhasedArrayConventionalContextGroup businessGroup, PaGroupDefinition groupDefinition, IContextIdConverter contextIdConverter)
        {
            // Starts as a no-op delegate so that the unsubscribe lambda can be combined onto it;
            // invoking the result runs both.
            Action unregisterCallback = () => { };
            Action<ValueTuple<int, int>> bscanMergedContextRangeChanged = contextRange =>
            {
                // Converts the business ids in the event's tuple exactly as at creation, so both
                // ends of the merged B-scan range stay data-layer ids.
                int firstBscanMergedId = (int)contextIdConverter.ToDataComponent(businessGroup, (uint)contextRange.Item1);
                int lastBscanMergedId = (int)contextIdConverter.ToDataComponent(businessGroup, (uint)contextRange.Item2);
                groupDefinition.BscanMergedDefinition.UpdateContextRange(firstBscanMergedId, lastBscanMergedId);
            };
            businessGroup.MergedBScanWindow.ContextRangeChanged += bscanMergedContextRangeChanged;
            unregisterCallback += () => businessGroup.MergedBScanWindow.ContextRangeChanged -= bscanMergedContextRangeChanged;
            return unregisterCallback;
        }
    }
}
