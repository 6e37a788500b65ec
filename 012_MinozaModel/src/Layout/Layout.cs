/*
 * Manages a layout's tree of scan nodes and drives them through activation, visibility, zoom and
 * teardown. Activate binds each configurable scan to the scan configuration factory and, when a
 * pipeline configurator exists, builds and applies the pipeline configuration before replaying
 * playback data. Show makes the layout visible and activates it first if needed. Deactivate undoes
 * the binding and clears the pipeline. Two flags, IsActivated and IsVisible, gate each of these
 * steps. Most scan lookups go through GetScansOfType, which throws until the tree has a root node,
 * and the merged axis updater is fed group ids taken from C-scans, B-scans and TFM scrolling
 * scans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Extensions;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Extensions;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.Tool;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Activate, Show, Hide and Deactivate keep the flags so that IsVisible is only true while
    /// IsActivated is: Show activates first, Deactivate clears both, and Hide clears only
    /// IsVisible.
    /// </summary>
    internal sealed class Layout : IInternalLayout
    {
        private readonly IPlaybackCommandManager _playbackCommandManager;
        /// <summary>
        /// GetScanTypes and DisposeScanNodes accept a null tree; every other member dereferences it
        /// directly.
        /// </summary>
        private readonly LayoutTree _treeProperty;
        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        private readonly SimpleValueProperty<bool> _isZoomingModeEnabledProperty;
        private readonly IGpuDestinationAccessor _gpuDestinationAccessor;

        public Layout(int id,
                      string name,
                      LayoutTree tree,
                      IScanConfigurationFactory scanConfigurationFactory,
                      IMergedAxisUpdater mergedAxisUpdater,
                      IBusinessPipelineConfigurator businessPipelineConfigurator,
                      Action configureGlobalPipelineThings,
                      IPlaybackCommandManager playbackCommandManager,
                      IGpuDestinationAccessor gpuDestinationAccessor)
        {
            // Only this dependency is checked up front. The constructor ends with
            // UpdateMergedScanAxis, which goes through GetScansOfType, so the tree must already
            // have a root node or construction throws InvalidOperationException.
            mergedAxisUpdater.ThrowIfNull(nameof(mergedAxisUpdater));

            _treeProperty = tree;
            _mergedAxisUpdater = mergedAxisUpdater;

            Id = id;
            Name = name;
            ScanConfigurationFactory = scanConfigurationFactory;
            BusinessPipelineConfigurator = businessPipelineConfigurator;
            ConfigureGlobalPipelineThings = configureGlobalPipelineThings;
            _playbackCommandManager = playbackCommandManager;
            _gpuDestinationAccessor = gpuDestinationAccessor;
            
            _isZoomingModeEnabledProperty = CreateIsZoomingModeEnabled();
            
            UpdateMergedScanAxis();
        }

        /// <summary>
        /// The flag lives in a captured local, not a field. Every set, even to the same value,
        /// pushes the new value to all scans through UpdateZoomingModeOnScans.
        /// </summary>
        private SimpleValueProperty<bool> CreateIsZoomingModeEnabled()
        {
            bool isZoomingModeEnabled = false;
            return new SimpleValueProperty<bool>(
                                                 getValue: () => isZoomingModeEnabled,
                                                 setValue: value =>
                                                         {
                                                             isZoomingModeEnabled = value;
                                                             UpdateZoomingModeOnScans();
                                                         },
                                                 () => false);
        }        

        public event Action Activated;

        public int Id { get; }

        public string Name { get; }

        public bool IsActivated { get; private set; }

        /// <summary>
        /// Both this property and IsUsingPipeline go through GetScansOfType, so reading them before
        /// the tree is built throws.
        /// </summary>
        public bool ContainZoomableScan => GetScansOfType<IScanBase>().Any(scan => scan.ContainZoomableAxis);

        public bool IsUsingPipeline => GetScansOfType<IConfigurableScan>().Any(scan => scan.IsUsingPipeline);

        public bool IsVisible { get; private set; }

        public ILayoutTree Tree => _treeProperty;

        public IScanConfigurationFactory ScanConfigurationFactory { get; }

        public IBusinessPipelineConfigurator BusinessPipelineConfigurator { get; }

        public Action ConfigureGlobalPipelineThings { get; }

        /// <summary>
        /// Gets the boolean configuration for zooming mode.
        /// </summary>
        /// <remarks>
        /// Having this into the <see cref="IInternalLayout"/> allow us to use it
        /// a bit like a global state.
        /// </remarks>
        public IValueProperty<bool> IsZoomingModeEnabled => _isZoomingModeEnabledProperty;
        
        /// <summary>
        /// Returns a new list each call, cast to T, and an empty list when no node matches.
        /// </summary>
        public IReadOnlyList<T> GetScansOfType<T>()
        {
            if (!IsTreeBuilt())
            {
                throw new InvalidOperationException("Layout tree is not built, unable to find scans");
            }

            return _treeProperty.ScanNodes.Where(node => node.IsScanOfType<T>()).Select(node => node.GetScanAsType<T>()).ToList();
        }

        /// <summary>
        /// First throws InvalidOperationException when no node has both the type and the id; with
        /// duplicates the first in ScanNodes order wins.
        /// </summary>
        public T GetScanOfTypeAndId<T>(int scanId)
        {
            if (!IsTreeBuilt())
            {
                throw new InvalidOperationException("Layout tree is not built, unable to find scans");
            }

            return _treeProperty.ScanNodes.First(node => node.IsScanOfType<T>() && node.Id == scanId).GetScanAsType<T>();
        }

        /// <summary>
        /// Returns at once if already active, even when show is true. Otherwise the order is: clear
        /// the configuration, refresh the merged axis ids, bind and configure each scan, apply the
        /// pipeline, mark active, replay data, raise Activated, and then Show.
        /// </summary>
        public void Activate(bool clearConfiguration, bool show, bool updateMergedScanAxis = true, SceneType sceneType = SceneType.None)
        {
            if (IsActivated)
            {
                return;
            }
            
            if (clearConfiguration)
            {
                // Avoid redundant ClearConfiguration call if it's already done at the LayoutManager level. 
                BusinessPipelineConfigurator?.ClearConfiguration();
            }

            // Runs before the scans are bound, so the updater already holds the current group ids
            // when scans configure their pipelines.
            if (updateMergedScanAxis)
            {
                UpdateMergedScanAxis();
            }

            IReadOnlyList<IConfigurableScan> configurableScans = GetScansOfType<IConfigurableScan>();
            foreach (IConfigurableScan configurableScan in configurableScans)
            {
                if (configurableScan is IScanPlan scan)
                {
                    // Set scene type on certain scan view types. Those who does not match 
                    // any known scene type will do nothing here.
                    scan.SceneType = sceneType;
                }

                // Binding happens even without a pipeline configurator; only the pipeline steps
                // are skipped.
                configurableScan.BindToConfiguration(ScanConfigurationFactory);
                if (BusinessPipelineConfigurator != null)
                {
                    configurableScan.ConfigurePipeline(BusinessPipelineConfigurator);
                }
            }

            // Global settings are invoked before ApplyConfiguration so they are part of what gets
            // applied; with no configurator neither runs.
            if (BusinessPipelineConfigurator != null)
            {
               ConfigureGlobalPipelineThings?.Invoke();
               BusinessPipelineConfigurator.ApplyConfiguration();
            }

            // Set before the Activated event so handlers see the layout as active. PlaybackData
            // right after does nothing unless the layout is already visible.
            IsActivated = true;

            PlaybackData();

            Activated?.Invoke();

            // Show sees IsActivated already true here, so it skips its own nested Activate.
            if (show)
            {
                Show();
            }
        }

        /// <summary>
        /// Rebuilds the pipeline when the current group changes, and does nothing without a
        /// configurator. Only scans that follow the current group are unbound and rebound, but
        /// every scan reconfigures its pipeline because ClearConfiguration wipes all of it.
        /// IsActivated is not checked.
        /// </summary>
        public void ChangeCurrentGroup()
        {
            if (BusinessPipelineConfigurator == null)
            {
                return;
            }

            _gpuDestinationAccessor?.GpuDestination?.DeactivateLayout();
            IReadOnlyList<IConfigurableScan> configurableScans = GetScansOfType<IConfigurableScan>();
            foreach (IConfigurableScan configurableScan in configurableScans)
            {
                if (configurableScan.UseCurrentGroup)
                {
                    configurableScan.UnbindConfiguration();
                }
            }

            // Clearing sits between unbinding and rebinding, and the merged axis ids are refreshed
            // after it, so scans rebind against the new group ids.
            BusinessPipelineConfigurator.ClearConfiguration();

            UpdateMergedScanAxis();

            foreach (IConfigurableScan configurableScan in configurableScans)
            {
                if (configurableScan.UseCurrentGroup)
                {
                    configurableScan.BindToConfiguration(ScanConfigurationFactory);
                }

                configurableScan.ConfigurePipeline(BusinessPipelineConfigurator);
            }

            ConfigureGlobalPipelineThings?.Invoke();
            BusinessPipelineConfigurator.ApplyConfiguration();
        }

        /// <summary>
        /// Unbinds every configurable scan, clears and deactivates the pipeline, and deactivates
        /// the GPU destination. The scan nodes are not disposed, so the layout can be activated
        /// again.
        /// </summary>
        public void Deactivate()
        {
            if (!IsActivated)
            {
                return;
            }

            foreach (IConfigurableScan configurableScan in GetScansOfType<IConfigurableScan>())
            {
                configurableScan.UnbindConfiguration();
            }

            BusinessPipelineConfigurator?.ClearConfiguration();
            BusinessPipelineConfigurator?.DeactivatePipeline();
            _gpuDestinationAccessor?.GpuDestination?.DeactivateLayout();

            IsActivated = false;
            IsVisible = false;
        }

        /// <summary>
        /// Forwards the palette change to each configurable scan; it throws if the tree is not
        /// built.
        /// </summary>
        public void UpdatePalettes()
        {
            foreach (IConfigurableScan configurableScan in GetScansOfType<IConfigurableScan>())
            {
                configurableScan.OnPalettesChanged();
            }
        }

        /// <summary>
        /// Make the layout visible.
        /// For regular usage, <see cref="Activate"/> will must be called first.
        /// </summary>
        /// <remarks>
        /// For the moment, there is no APIs to dynamically get the visibility of the pipeline.
        /// It will always be in active state. We still have to specify if the pipeline is active or 
        /// inactive.
        /// </remarks>
        public void Show()
        {
            if (IsVisible)
            {
                // This layout is currently visible, do nothing
                return;
            }

            if (!IsActivated)
            {
                // We never have to unbind the configuration, because it uses the previous layout config
                Activate(clearConfiguration: false, show: false);
            }

            // Set after the nested Activate, so Activate's own PlaybackData does nothing and the
            // data is replayed once, below, to the activated pipeline.
            IsVisible = true;
            // The pipeline is activated on every Show from hidden, including the first one after
            // Activate, which does not activate it itself.
            BusinessPipelineConfigurator?.ActivatePipeline();
            PlaybackData();
        }

        /// <summary>
        /// Hide the layout. Keep the configuration the same.
        /// For these reasons, layouts can switch between them ultra-fast.
        /// </summary>
        public void Hide()
        {
            // Only the GPU destination is hidden. The binding and pipeline configuration stay as
            // they are, so a later Show skips Activate.
            if (!IsVisible)
            {
                // This layout is currently hidden, do nothing
                return;
            }
            
            _gpuDestinationAccessor?.GpuDestination?.HideLayout();

            IsVisible = false;

        }
        
        /// <summary>
        /// Walks ScanNodes directly rather than through GetScansOfType, so there is no tree-built
        /// check here. A node that matches both IScan and IScanPlan is reset in both loops.
        /// </summary>
        public void ResetZoom()
        {
            foreach (IScan scan in _treeProperty.ScanNodes.Where(node => node.IsScanOfType<IScan>()).Select(node => node.GetScanAsType<IScan>()).ToList())
            {
                scan.Zoom.ResetAll();
            }
            
            foreach (IScanPlan scan in _treeProperty.ScanNodes.Where(node => node.IsScanOfType<IScanPlan>()).Select(node => node.GetScanAsType<IScanPlan>()).ToList())
            {
                scan.Zoom.ResetAll();
            }
        }

        /// <summary>
        /// Each scan's own zooming flag is overwritten from the layout-wide property.
        /// </summary>
        private void UpdateZoomingModeOnScans()
        {
            foreach (IScan scan in _treeProperty.ScanNodes.Where(node => node.IsScanOfType<IScan>()).Select(node => node.GetScanAsType<IScan>()).ToList())
            {
                scan.Zoom.IsZoomingModeEnabled.Value = IsZoomingModeEnabled.Value;
            }
            
            foreach (IScanPlan scan in _treeProperty.ScanNodes.Where(node => node.IsScanOfType<IScanPlan>()).Select(node => node.GetScanAsType<IScanPlan>()).ToList())
            {
                // Plan scans seen from the Side perspective always get false. For example, an
                // enabled layout with a plan scan in Side perspective leaves that scan's zooming
                // mode off.
                scan.Zoom.IsZoomingModeEnabled.Value = IsZoomingModeEnabled.Value && scan.Perspective.Value != Perspective.Side;
            }
        }

        /// <summary>
        /// A set is used so each scan type appears once; a null tree gives an empty result.
        /// </summary>
        public IEnumerable<ScanType> GetScanTypes()
        {
            HashSet<ScanType> types = new HashSet<ScanType>();
            if (_treeProperty != null)
            {
                foreach (IScanNode scanNode in _treeProperty.ScanNodes)
                {
                    types.Add(scanNode.ScanType);
                }
            }

            return types;
        }

        /// <summary>
        /// Default zoom and centering horizontal axis of display
        /// </summary>
        /// <param name="scanPosition">Cursor position on the display axis</param>
        /// <param name="scanDefaultZoom">Default zoom</param>
        public void DefaultScanAxisZoom(double scanPosition, double scanDefaultZoom)
        {
            // For each IScan, the Vpa axis is preferred and the Angle axis is used as a fallback.
            // Scans with neither axis, or whose first axis element has no ruler, are skipped.
            foreach (var scan in _treeProperty.ScanNodes.Where(node => node.IsScanOfType<IScan>()).Select(node => node.GetScanAsType<IScan>()).ToList())
            {
                if (scan.DisplayAxes.DataAxes.TryGetValue(key: AxisType.Vpa, out var horizontalAxis) ||
                    scan.DisplayAxes.DataAxes.TryGetValue(key: AxisType.Angle, out horizontalAxis))
                {
                    var axisElement = horizontalAxis.Elements.FirstOrDefault();
                    if (axisElement?.Ruler != null)
                    {
                        // The zoom is the ruler range divided by the default zoom. For example, a
                        // range of 100 with a default zoom of 20 gives a zoom of 5.
                        var newZoom = axisElement.Ruler.Range.Value / scanDefaultZoom ;
                        
                        // The current pan factor is passed back unchanged, and the position is
                        // then brought into the zoomed window.
                        horizontalAxis.Zoom.SetZoomPan(newZoom, horizontalAxis.Zoom.PanFactor.Value);

                        horizontalAxis.Zoom.KeepValueInZoom(scanPosition);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false when there is no playback command manager.
        /// </summary>
        public bool NeedPlayAll()
        {
            return _playbackCommandManager != null && _playbackCommandManager.IsPlayAllNeeded();
        }

        /// <summary>
        /// Deactivates first so the scans are unbound before their nodes are disposed.
        /// </summary>
        public void Dispose()
        {
            if (IsActivated)
            {
                Deactivate();
            }

            DisposeScanNodes();
        }

        private void DisposeScanNodes()
        {
            foreach (IScanNode scanNode in _treeProperty?.ScanNodes ?? Array.Empty<IScanNode>())
            {
                scanNode.Dispose();
            }
        }

        /// <summary>
        /// Does nothing without a manager or while hidden, so data is only replayed to a visible
        /// layout.
        /// </summary>
        private void PlaybackData()
        {
            if (_playbackCommandManager == null || !IsVisible)
            {
                return;
            }

            // PlayAll allow, only when needed, to re-send previous element that occurred before current data cursor position
            // according to sampling interval.
            _playbackCommandManager.PlayAll();
            // PlayCurrent allow to update all column with latest data interpretation from their data source.
            _playbackCommandManager.PlayAtCurrentDataCursor();
        }

        /// <summary>
        /// The tree counts as built as soon as RootNode is set; ScanNodes itself is not checked.
        /// </summary>
        private bool IsTreeBuilt()
        {
            return _treeProperty.RootNode != null;
        }

        private void UpdateMergedScanAxis()
        {
            // An empty id list with includeCurrentGroup false is still passed on, replacing
            // whatever the updater held before.
            IEnumerable<uint> mergedAxisIds = GetVisibleScanAxisGroupIds(out bool includeCurrentGroup);
            _mergedAxisUpdater.SetGroupIds(mergedAxisIds, includeCurrentGroup);
        }

        /// <summary>
        /// Only C-scans, B-scans and TFM scrolling scans contribute. Other scan types never affect
        /// the merged axis.
        /// </summary>
        private IEnumerable<uint> GetVisibleScanAxisGroupIds(out bool includeCurrentGroup)
        {
            var scans = new List<IScan>();
            scans.AddRange(GetScansOfType<ICScan>());
            scans.AddRange(GetScansOfType<IBScan>());
            scans.AddRange(GetScansOfType<ITotalFocusingMethodScrollingScan>());
           return GetVisibleScanAxisGroupIds(scans, out includeCurrentGroup);
        }

        /// <summary>
        /// Duplicates are kept. For example, scans with group 2, group 2 and one using the current
        /// group give [2, 2] with includeCurrentGroup true.
        /// </summary>
        private static IEnumerable<uint> GetVisibleScanAxisGroupIds(IEnumerable<IScan> scans, out bool includeCurrentGroup)
        {
            includeCurrentGroup = false;
            // Order in the layout is not relevant for Merged Scan Axis behaviour, so
            // iterate the list of scans directly:
            var visibleScanAxisGroupIds = new List<uint>();
            foreach (IScan scan in scans)
            {
                if (scan.UseCurrentGroup)
                {
                    includeCurrentGroup = true;
                }
                else
                {
                    visibleScanAxisGroupIds.Add(scan.GroupId);
                }
            }

            return visibleScanAxisGroupIds;
        }
    }
}
