/*
 * Shared base for export settings builders. It captures the selected group when constructed and
 * fills in the scan axis, the index axis and the first and last data-layer context IDs of a
 * settings object. Derived builders add CreateSettings and any type-specific steps.
 */
using System;
using System.Linq;
using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Utils;
using Minoza.Model.Inspection;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.File.Export
{
    internal abstract class ExportDataSettingsBuilder<TSettings> where TSettings: ExportDataSettings
    {
        private readonly IGroups _groups;
        private readonly IIndexAxisBuilderFactory _indexAxisBuilderFactory;
        private readonly IPatch _patch;

        protected IGroup CurrentGroup { get; }

        protected ExportDataSettingsBuilder(
            IGroups groups, 
            IIndexAxisBuilderFactory indexAxisBuilderFactory,
            IPatch patch)
        {
            _groups = groups;
            _patch = patch;
            // The group is captured once, so later selection changes do not affect this builder
            // and one builder serves one export.
            CurrentGroup = _groups.CurrentSelection.Value;
            _indexAxisBuilderFactory = indexAxisBuilderFactory;
        }

        public void InitializeScanAxis(TSettings settings)
        {
            var groupPatch = CurrentGroup.Patch;
            settings.ScanAxis = new AxisSettings(
                groupPatch.ScanStart.Unit, 
                groupPatch.ScanStart.Value,
                groupPatch.ScanEnd.Value,
                groupPatch.ScanResolution.Value, 
                groupPatch.ScanCellQuantity);
        }

        /// <summary>
        /// The index axis builder is chosen by the group's formation type. It is given the injected
        /// patch, not the group's own Patch used for the scan axis.
        /// </summary>
        public void InitializeIndexAxis(TSettings settings)
        {
            var indexAxisBuilder =
                _indexAxisBuilderFactory.CreateBuilder(CurrentGroup.FormationSettings.Type.Value);

            settings.IndexAxis = indexAxisBuilder.BuildIndexAxis(CurrentGroup, _patch);
        }


        public abstract TSettings CreateSettings(string exportLocation, string dataFileName, DateTime dataFileDate, int amplitudeMultipier);

        public void InitializeDataLayerContextIdPair(TSettings exportSettings)
        {
            GetFirstAndLastDataLayerContextId(out var firstContextId, out var lastContextId);
            exportSettings.InitializeDataLayerContextIdPair(firstContextId, lastContextId);
        }

        /// <summary>
        /// Rebuilds the group-to-data-layer mapping from all groups on each call, then asks it for
        /// the range of the current group, found by its position in the collection.
        /// </summary>
        private void GetFirstAndLastDataLayerContextId(out uint firstContextId, out uint lastContextId)
        {
            var groupToDataLayerAdapter = 
                InitializeBusinessGroupToDataLayerContextAdapterFromCurrentInfo();
            groupToDataLayerAdapter.BusinessGroupToDataLayerContextFirstAndLast(
                ToGroupIndex(CurrentGroup.ID),
                out firstContextId,
                out lastContextId);
        }

        /// <summary>
        /// Linear search by ID for the group's position in the collection; an unknown ID throws
        /// rather than returning -1.
        /// </summary>
        private int ToGroupIndex(uint groupId)
        {
            for (var i = 0; i < _groups.Count; i++)
            {
                if (_groups[i].ID == groupId)
                {
                    return i;
                }
            }
            throw new Exception($"Group ID {groupId} not found");
        }

        private BusinessGroupToDataLayerContextAdapter InitializeBusinessGroupToDataLayerContextAdapterFromCurrentInfo()
        {
            const uint groupIdOffset = 1;
            const uint contextIdOffset = 1;

            var groupToDataLayerAdapter = new BusinessGroupToDataLayerContextAdapter(
                groupIdOffset,
                contextIdOffset);

            // The group quantity is the number of groups, and each group's context count is then
            // set by its index. The adapter therefore covers all groups, not only the current one.
            groupToDataLayerAdapter.SetGroupQuantity((uint) _groups.Count, 1);

            for (var i = 0; i < _groups.Count; i++)
            {
                var group = _groups[i];
                groupToDataLayerAdapter.SetContextQuantity(i, (uint)group.FormationSettings.Contexts.Value.Count);
            }

            return groupToDataLayerAdapter;
        }
    }
}
