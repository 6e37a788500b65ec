/*
 * Keeps a selected layout, starting from the first entry of a list handed in, and replaces it with
 * a newly built layout when a layout type is requested. The requested type becomes a disposition,
 * either fixed from the disposition database or built from group IDs read out of the current
 * groups, which is converted and given to the layout builder together with the injected pipeline,
 * playback, zoom, cursor and GPU dependencies. The selection lives in an observable value that a
 * read-only property mirrors, so writing it notifies observers. The old selection is deactivated
 * and disposed before the new one is stored. The two Update methods compare the scans shown
 * against the current groups and rebuild the same layout type when they differ.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Builders;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout
{
    internal sealed class LayoutSelector : IInternalLayoutSelector
    {
        /// <summary>
        /// Layouts given at construction. Its first entry becomes the initial selection, and
        /// Dispose disposes the entries and then clears the list.
        /// </summary>
        private readonly List<IInternalLayout> _layoutList;
        /// <summary>
        /// Each lock wraps the shared pool lock of the value or property builders. It is used while
        /// BuildSelected builds the selection and is disposed in Dispose.
        /// </summary>
        private readonly NotificationLock _valueNotificationLock;
        private readonly NotificationLock _propertyNotificationLock;
        /// <summary>
        /// Holds the selected layout. Writing Value is how ChangeLayout publishes a new layout to
        /// observers of Selected.
        /// </summary>
        private readonly ObservableValue<IInternalLayout> _selectedValue;
        /// <summary>
        /// Read-only presentation property whose source is _selectedValue, so it follows every
        /// change of the value.
        /// </summary>
        private readonly ValueProperty<IInternalLayout> _selectedProperty;

        private readonly IScanConfigurationFactory _scanConfigurationFactory;
        private readonly IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private readonly IInternalGroups _groups;
        private readonly Action _configureGlobalPipelineThings;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly IZoomCommand _zoomCommand;
        private readonly Func<bool> _showCursors;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        private readonly IGpuDestinationAccessor _gpuDestinationAccessor;

        /// <summary>
        /// Last type requested through ChangeLayout(LayoutType). The Update methods rebuild with
        /// it, and until the first request it holds the enum default.
        /// </summary>
        private LayoutType _layoutId;

        /// <summary>
        /// Static, so every selector instance shares it. Each call to the static
        /// CreateLayoutFromDisposition overwrites it, and ChangeLayout reads it to check whether a
        /// data file is loading.
        /// </summary>
        private static ApplicationSequencesHelper _applicationSequencesHelper;

        /// <summary>
        /// Exposed as ILayout through a read-only property, so callers can observe the selection
        /// but can only change it through ChangeLayout.
        /// </summary>
        public IReadOnlyValueProperty<ILayout> Selected => _selectedProperty;

        /// <summary>
        /// When true, ChangeLayout activates each newly stored layout unless a data file is
        /// loading. It starts false.
        /// </summary>
        public bool ActivateOnSelection { get; set; }

        /// <summary>
        /// Stores the dependencies so every later layout build reuses them. The selection is built
        /// last because BuildSelected needs the layout list and both notification locks. layoutList
        /// must not be empty, since BuildSelected takes First() of it, which throws on an empty
        /// sequence.
        /// </summary>
        public LayoutSelector(List<IInternalLayout> layoutList, IScanConfigurationFactory scanConfigurationFactory, IMergedAxisUpdater mergedAxisUpdater, IBusinessPipelineConfigurator businessPipelineConfigurator, IInternalGroups groups, IPlaybackCommandManager playbackCommandManager, IZoomCommand zoomCommand, Func<bool> showCursors, IGpuDestinationAccessor gpuDestinationAccessor, Action configureGlobalPipelineThings = null)
        {
            layoutList.ThrowIfNull("layoutList");
            scanConfigurationFactory.ThrowIfNull("scanConfigurationFactory");
            scanConfigurationFactory.ThrowIfNull("businessPipelineConfigurator");
            groups.ThrowIfNull("groups");
            zoomCommand.ThrowIfNull("zoomCommand");

            _layoutList = layoutList;

            _scanConfigurationFactory = scanConfigurationFactory;
            _businessPipelineConfigurator = businessPipelineConfigurator;
            _groups = groups;
            _configureGlobalPipelineThings = configureGlobalPipelineThings;
            _playbackCommandManager = playbackCommandManager;
            _zoomCommand = zoomCommand;
            _showCursors = showCursors;
            _mergedAxisUpdater = mergedAxisUpdater;
            _gpuDestinationAccessor = gpuDestinationAccessor;

            ActivateOnSelection = false;

            _valueNotificationLock = new NotificationLock(ValueBuilderPool.Instance.NotificationLock);
            _propertyNotificationLock = new NotificationLock(PropertyBuilderPool.Instance.NotificationLock);

            BuildSelected(out _selectedValue, out _selectedProperty);
        }

        public void Dispose()
        {
            // The notification locks are released first, then the selected value and property, and
            // finally every layout still owned by the selector.
            var selectedLayout = _selectedValue.Value;
            // Evaluated before the value is disposed, while it can still be read. True when the
            // current selection is not one of the listed layouts, meaning it was built by
            // ChangeLayout.
            var selectionChanged = !_layoutList.Contains(selectedLayout);
            _valueNotificationLock.Dispose();
            _propertyNotificationLock.Dispose();

            _selectedValue.Dispose();
            _selectedProperty.Dispose();

            // A layout selected by ChangeLayout is disposed here; the initial layout was already
            // disposed when it was replaced, so it is skipped.
            if (selectionChanged)
                selectedLayout?.Dispose();
            // ToList copies the remaining entries before ForEach runs. When selectionChanged is
            // false, every list entry is disposed here, including the first one that is still
            // selected.
            _layoutList.Skip(selectionChanged ? 1 : 0).ToList().ForEach(layout => layout.Dispose());
            _layoutList.Clear();
        }

        /// <summary>
        /// Does nothing when no layout is selected or the selection is already inactive, so it can
        /// be called repeatedly, as ChangeLayout does before each switch.
        /// </summary>
        public void EnsureSelectionDeactivated()
        {
            var selectedLayout = _selectedValue.Value;
            if (selectedLayout == null || !selectedLayout.IsActivated)
                return;

            selectedLayout.Deactivate();
        }

        /// <summary>
        /// The counterpart of EnsureSelectionDeactivated: it does nothing on a null or already
        /// active selection.
        /// </summary>
        public void EnsureSelectionActivated()
        {
            var selectedLayout = _selectedValue.Value;
            if (selectedLayout == null || selectedLayout.IsActivated)
                return;

            selectedLayout.Activate();
        }

        /// <summary>
        /// The new layout is built before _layoutId and the selection change. If building throws,
        /// the previous type and layout stay as they were.
        /// </summary>
        public void ChangeLayout(LayoutType layoutId)
        {
            var layoutDisposition = GetLayoutDisposition(layoutId);
            var internalLayout = CreateLayoutFromDisposition(layoutDisposition);

            _layoutId = layoutId;
            ChangeLayout(internalLayout);
        }

        public void ChangeCurrentGroup()
        {
            // Forwards to the selected layout and expects one to be set.
            _selectedValue.Value.ChangeCurrentGroup();
        }

        /// <summary>
        /// Converts the database disposition into its setup form and lets LayoutBuilder build the
        /// layout from it. It also stores applicationSequencesHelper in the static field, so the
        /// latest call decides what every selector reads later.
        /// </summary>
        public static IInternalLayout CreateLayoutFromDisposition(LayoutDisposition layoutDisposition,
                                                                  IScanConfigurationFactory scanConfigurationFactory,
                                                                  IMergedAxisUpdater mergedAxisUpdater,
                                                                  IBusinessPipelineConfigurator businessPipelineConfigurator,
                                                                  Action configureGlobalPipelineThings, 
                                                                  IPlaybackCommandManager playbackCommandManager, IZoomCommand zoomCommand, Func<bool> showCursors, 
                                                                  IGpuDestinationAccessor gpuDestinationAccessor,
                                                                  ApplicationSequencesHelper applicationSequencesHelper)
        {
            _applicationSequencesHelper = applicationSequencesHelper;
            var disposition = SetupLayoutDispositionConverter.Convert(layoutDisposition);
            return LayoutBuilder.CreateLayout(scanConfigurationFactory, mergedAxisUpdater, businessPipelineConfigurator, configureGlobalPipelineThings, playbackCommandManager, zoomCommand, showCursors, gpuDestinationAccessor, applicationSequencesHelper, disposition);
        }
        
        /// <summary>
        /// Example: if the layout shows C-scans for groups 1 and 3 and the gated phased-array
        /// groups are now 1, 2 and 3, the sorted ID sequences differ and the same layout type is
        /// rebuilt. Nothing happens when the layout has no C-scans or no phased-array group has an
        /// enabled gate.
        /// </summary>
        public void UpdateLayoutIfCscansCountChanged()
        {
            var cscans = Selected.Value.GetScansOfType<ICScan>();
            if (cscans.Any())
            {
                var groupIds = cscans.Select(x => x.GroupId).OrderBy(groupId => groupId);
                // Only the group ID of each tuple is used; the context count is ignored here. The
                // IDs are sorted by value again, dropping the offset order, so both sides compare
                // in the same order.
                var orderedPaGroupRelatedCscanGroupIds = GetOrderedPhasedArrayGroupIdsAndContextCountWithGates().Select(tuple=> tuple.Item1).OrderBy(groupId=>groupId).ToList();
                if (orderedPaGroupRelatedCscanGroupIds.Any() && !groupIds.SequenceEqual(orderedPaGroupRelatedCscanGroupIds))
                    ChangeLayout(_layoutId);
            }
        }

        /// <summary>
        /// The same check for B-scans, against phased-array groups whose data source is Normal.
        /// Coupling-check groups are included in that comparison.
        /// </summary>
        public void UpdateLayoutIfBscansCountChanged()
        {
            var bscans = Selected.Value.GetScansOfType<IBScan>();
            if (bscans.Any())
            {
                var groupIds = bscans.Select(x => x.GroupId).OrderBy(groupId => groupId);
                var orderedPaGroupIds = GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needDataSourceNormal: true)
                    .Select(tuple => tuple.Item1).OrderBy(groupId => groupId).ToList();
                if (orderedPaGroupIds.Any() && !groupIds.SequenceEqual(orderedPaGroupIds))
                    ChangeLayout(_layoutId);
            }
        }

        /// <summary>
        /// Each builder is held only inside its using block. The value is built first because the
        /// property uses it as its source. They are named "Selected_Value" and "Selected_Property".
        /// </summary>
        private void BuildSelected(out ObservableValue<IInternalLayout> selectedValue, out ValueProperty<IInternalLayout> selectedProperty)
        {
            using (BuilderUtils.CreateObservableValueBuilder(out BaseUtil.Net.Value.Builder.ObservableValueBuilder<IInternalLayout> valueBuilder, _valueNotificationLock))
            {
                selectedValue = valueBuilder.Reset()
                                            .SetValue(_layoutList.First())
                                            .BuildResult(nameof(Selected) + "_" + nameof(Selected.Value));
            }

            using (BuilderUtils.CreateValuePropertyBuilder(out BaseUtil.Net.Value.Presentation.Builder.ValuePropertyBuilder<IInternalLayout> valueBuilder, _propertyNotificationLock))
            {
                selectedProperty = valueBuilder.Reset()
                                            .SetReadOnly(true)
                                            .SetSourceValue(selectedValue)
                                            .BuildResult(nameof(Selected) + "_" + "Property");
            }
        }

        /// <summary>
        /// Maps each layout type to a disposition. Single layouts come from database factory
        /// methods or properties. Multi layouts are built from group IDs read from the current
        /// groups at call time, so calling again after a group change gives a different
        /// disposition. R, AEnd, AR, ACRS and any type not listed give an empty layout.
        /// </summary>
        private LayoutDisposition GetLayoutDisposition(LayoutType layoutId)
        {
            switch (layoutId)
            {
                case LayoutType.A:
                    return LayoutDispositionDatabase.CreateA();
                case LayoutType.B:
                    return LayoutDispositionDatabase.CreateB();
                case LayoutType.C:
                    return LayoutDispositionDatabase.CreateC();
                case LayoutType.R:
                    return LayoutDispositionDatabase.CreateEmptyLayout();
                case LayoutType.S:
                    return LayoutDispositionDatabase.CreateS();
                case LayoutType.AB:
                    return LayoutDispositionDatabase.CreateAB();
                case LayoutType.AC:
                    return LayoutDispositionDatabase.CreateAC();
                case LayoutType.AEnd:
                    return LayoutDispositionDatabase.CreateEmptyLayout();
                case LayoutType.AR:
                    return LayoutDispositionDatabase.CreateEmptyLayout();
                case LayoutType.AS:
                    return LayoutDispositionDatabase.CreateAS();
                case LayoutType.ABS:
                    return LayoutDispositionDatabase.CreateABS();
                case LayoutType.BSA:
                    return LayoutDispositionDatabase.CreateBSA();
                case LayoutType.CSA:
                    return LayoutDispositionDatabase.CreateCSA();
                case LayoutType.ACC:
                    return LayoutDispositionDatabase.CreateACC();
                case LayoutType.ACS:
                    return LayoutDispositionDatabase.CreateACS();
                case LayoutType.ABC:
                    return LayoutDispositionDatabase.CreateABC();
                case LayoutType.ABCS:
                    return LayoutDispositionDatabase.CreateABCS();
                case LayoutType.ACRS:
                    return LayoutDispositionDatabase.CreateEmptyLayout();
                case (LayoutType.ASCalibrationEnvelope):
                    return LayoutDispositionDatabase.SensitivityCalibration;
                case (LayoutType.TFMEnd):
                    return LayoutDispositionDatabase.TotalFocusingMethodEnd;
                case (LayoutType.TFMTop):
                    return LayoutDispositionDatabase.TotalFocusingMethodTop;
                case (LayoutType.TFMSide):
                    return LayoutDispositionDatabase.TotalFocusingMethodSide;
                case (LayoutType.TFMAEnd):
                    return LayoutDispositionDatabase.CreateTfmAEnd();
                case (LayoutType.TFMSideEnd):
                    return LayoutDispositionDatabase.TotalFocusingMethodSideEnd;
                case (LayoutType.TFMTopEnd):
                    return LayoutDispositionDatabase.TotalFocusingMethodTopEnd;
                case (LayoutType.TFMTopEndA):
                    return LayoutDispositionDatabase.TotalFocusingMethodTopEndA;
                case (LayoutType.TFMTopSideEnd):
                    return LayoutDispositionDatabase.TotalFocusingMethodTopSideEnd;
                case LayoutType.MultiAS:
                    // Coupling-check groups are left out of the phased-array list for this layout.
                    return LayoutDispositionDatabase.CreateMultiAS(GetOrderedGroupIds(Technology.PhasedArrayUltrasound, skipCouplingCheckGroups: true));
                case LayoutType.MultiABS:
                    return LayoutDispositionDatabase.CreateMultiABS_PAUT(GetOrderedGroupIds(Technology.PhasedArrayUltrasound, skipCouplingCheckGroups: true), GetOrderedGroupIds(Technology.ConventionalUltrasound));
                case LayoutType.MultiABSPA:
                    return LayoutDispositionDatabase.CreateMultiABS_PA(GetOrderedGroupIds(Technology.PhasedArrayUltrasound, skipCouplingCheckGroups: true), GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needDataSourceNormal: true));
                case LayoutType.MultiAB:
                    return LayoutDispositionDatabase.CreateMultiAB(GetOrderedGroupIds(Technology.ConventionalUltrasound));
                case LayoutType.MultiABPA:
                    return LayoutDispositionDatabase.CreateMultiABPA(GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needDataSourceNormal: true));
                case LayoutType.MultiABC:
                    // Gated phased-array groups are split by skew-adjusted first-beam offset: an
                    // offset of zero or less goes to the left C-scans and a positive offset goes
                    // to the right. Example: offsets -10, 0 and 15 put the first two groups on the
                    // left and the third on the right.
                    return LayoutDispositionDatabase.CreateMultiABC(leftCScanGroupIds: GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needOneGate: true, beamIndexOffsetFilter: offset => offset <= 0), 
                                                                                    bscanGroupIds:GetOrderedGroupIds(Technology.ConventionalUltrasound),
                                                                                    rightCScanGroupIds:GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needOneGate: true, beamIndexOffsetFilter: offset => offset > 0)
                        );
                case LayoutType.MultiAC:
                    return LayoutDispositionDatabase.CreateMultiAC(GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needOneGate: true));
                case LayoutType.MultiACS:
                    return LayoutDispositionDatabase.CreateMultiACS(GetOrderedGroupIds(Technology.PhasedArrayUltrasound, skipCouplingCheckGroups: true), GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology.PhasedArrayUltrasound, needOneGate: true));
                case LayoutType.MultiTFMEnd:
                    return LayoutDispositionDatabase.CreateMultiTFMEnd(GetOrderedGroupIds(Technology.FullMatrixCaptureUltrasound));
                case LayoutType.MultiTFMSideEnd:
                    return LayoutDispositionDatabase.CreateMultiTFMSideEnd(GetOrderedGroupIds(Technology.FullMatrixCaptureUltrasound));
                case LayoutType.MultiTFMTopEnd:
                    return LayoutDispositionDatabase.CreateMultiTFMTopEnd(GetOrderedGroupIds(Technology.FullMatrixCaptureUltrasound));
                case LayoutType.MultiTFMTopEndA:
                    return LayoutDispositionDatabase.CreateMultiTFMTopEndA(GetOrderedGroupIds(Technology.FullMatrixCaptureUltrasound));
                default:
                    return LayoutDispositionDatabase.CreateEmptyLayout();
            }
        }

        /// <summary>
        /// Filters the groups by technology and, if asked, drops coupling-check groups. It then
        /// sorts the IDs ascending by skew-adjusted offset. OrderBy is stable, so groups with equal
        /// offsets keep their order in _groups. A null filter keeps every offset.
        /// </summary>
        private IReadOnlyList<uint> GetOrderedGroupIds(Technology technology, bool skipCouplingCheckGroups = false, Predicate<double> beamIndexOffsetFilter = null)
        {
            return _groups.Where(group => group.GroupTechnology.Value == technology &&
                                          (!skipCouplingCheckGroups || group.FormationSettings.Type.Value != FormationType.CouplingCheck))
                          .Select(group => new {GroupId = group.ID, BeamIndexOffset = GetProbeSkewAdjustedFirstBeamIndexOffset(group)})
                          .Where(groupAndOffset=>beamIndexOffsetFilter?.Invoke(groupAndOffset.BeamIndexOffset) ?? true)//Put groups that have negative index offset before group with 0 offset
                          .OrderBy(groupAndOffset=>groupAndOffset.BeamIndexOffset)
                          .Select(groupAndOffset=>groupAndOffset.GroupId).ToList();
        }

        /// <summary>
        /// Works like GetOrderedGroupIds, but keeps coupling-check groups and pairs each ID with a
        /// flag marking them. needOneGate keeps only groups with an enabled gate, and
        /// needDataSourceNormal keeps only groups whose data source is Normal.
        /// </summary>
        private IReadOnlyList<(uint,bool)> GetOrderedPhasedArrayGroupIdsAndCouplingCheckFlag(Technology technology, bool needOneGate=false, bool needDataSourceNormal=false, Predicate<double> beamIndexOffsetFilter = null)
        {
            return _groups.Where(group => group.GroupTechnology.Value == technology && (!needOneGate || GateHelper.IsAnyGateEnabledOnGroup(group)) && (!needDataSourceNormal|| group.DataSource.Value == DataSourceType.Normal))
                           .Select(group => new {GroupId = group.ID, BeamIndexOffset = GetProbeSkewAdjustedFirstBeamIndexOffset(group), IsCouplingcheck = group.FormationSettings.Type.Value == FormationType.CouplingCheck})
                           .Where(groupAndOffset=>beamIndexOffsetFilter?.Invoke(groupAndOffset.BeamIndexOffset) ?? true)//Put groups that have negative index offset before group with 0 offset
                           .OrderBy(groupAndOffset=>groupAndOffset.BeamIndexOffset)
                           .Select(groupAndOffset=> (groupAndOffset.GroupId, groupAndOffset.IsCouplingcheck)).ToList();
        }
        /// <summary>
        /// Returns phased-array groups that have an enabled gate, sorted by skew-adjusted offset,
        /// each paired with the count of its formation contexts. ToList evaluates the query once at
        /// call time.
        /// </summary>
        private IEnumerable<(uint groupId, int cscanContextCount)> GetOrderedPhasedArrayGroupIdsAndContextCountWithGates()
        {
            return _groups.Where(group => group.GroupTechnology.Value == Technology.PhasedArrayUltrasound)
                           .Where(group => GateHelper.IsAnyGateEnabledOnGroup(group))//cscans only for groups with gates present on it
                           .OrderBy(group=>GetProbeSkewAdjustedFirstBeamIndexOffset(group))
                           .Select(group=>(group.ID,group.FormationSettings.Contexts.Value.Count)).ToList();
        }

        /// <summary>
        /// Passes the static helper back into the static overload, which reassigns the static field
        /// with its own current value.
        /// </summary>
        private IInternalLayout CreateLayoutFromDisposition(LayoutDisposition layoutDisposition)
        {
            return CreateLayoutFromDisposition(layoutDisposition, _scanConfigurationFactory, _mergedAxisUpdater,
                                     _businessPipelineConfigurator, _configureGlobalPipelineThings, _playbackCommandManager, _zoomCommand, _showCursors, _gpuDestinationAccessor, _applicationSequencesHelper);
        }

        /// <summary>
        /// The order matters. The old layout is deactivated before it is disposed, and both happen
        /// before the new one is stored. The new layout is activated only when ActivateOnSelection
        /// is set and no data file loads (a layout shown during the load would not be played when
        /// shown after it); otherwise it stays inactive until EnsureSelectionActivated is called.
        /// </summary>
        private void ChangeLayout(IInternalLayout layout)
        {
            //Deactivate Previous Layout
            EnsureSelectionDeactivated();
            // Disposed after deactivation and before the new layout is stored. The
            // null-conditional covers the case where nothing is selected.
            _selectedValue.Value?.Dispose();
            //Selecting layout AND activating them immediately if flag is true
            _selectedValue.Value = layout;
            // Because && short-circuits, the loading check is read only when ActivateOnSelection
            // is true.
            if (ActivateOnSelection && !_applicationSequencesHelper.LoadingDataFile)
            {
                EnsureSelectionActivated();
            }
        }


        /// <summary>
        /// Uses only the first context's beam positioning. Example: an index offset of 12 with a
        /// skew of 180 relative to the probe returns -12, and any other skew returns 12. Missing
        /// contexts or beam positioning return 0, so such groups sort together with zero-offset
        /// groups.
        /// </summary>
        private static double GetProbeSkewAdjustedFirstBeamIndexOffset(IGroup group)
        {
            var firstContext = group.FormationSettings.Contexts.Value?.FirstOrDefault();
            var firstBeamPositioning = firstContext?.BeamPositioning;
            if (firstBeamPositioning == null)
                return 0;
            var offset = firstBeamPositioning.IndexOffset;
            return SkewUtils.IsSkew180(firstBeamPositioning.SkewRelativeToProbe) ? -offset : offset;
        }
    }
}
