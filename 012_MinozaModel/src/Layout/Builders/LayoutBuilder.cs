using System;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Disposition;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout.Builders
{
    /// <summary>
    /// Represents a layout builder.
    /// </summary>
    internal class LayoutBuilder
    {
        /// <summary>
        /// Create a layout.
        /// </summary>
        /// <param name="scanConfigurationFactory">The scan configuration factory.</param>
        /// <param name="mergedAxisUpdater">The merged axis updater.</param>
        /// <param name="businessPipelineConfigurator">The pipeline configurator.</param>
        /// <param name="configureGlobalPipelineThings">Global pipeline configurator.</param>
        /// <param name="playbackCommandManager">The playback command manager.</param>
        /// <param name="zoomCommand">The zoom command.</param>
        /// <param name="showCursors">Callbacks to know if cursors must be displayed on scans.</param>
        /// <param name="gpuDestinationAccessor">The GPU destination accessor.</param>
        /// <param name="applicationSequencesHelper">The application sequences accessor.</param>
        /// <param name="layoutRoot">The layout root.</param>
        /// <returns>The created layout.</returns>
        public static IInternalLayout CreateLayout(
            IScanConfigurationFactory scanConfigurationFactory,
            IMergedAxisUpdater mergedAxisUpdater,
            IBusinessPipelineConfigurator businessPipelineConfigurator,
            Action configureGlobalPipelineThings,
            IPlaybackCommandManager playbackCommandManager,
            IZoomCommand zoomCommand,
            Func<bool> showCursors,
            IGpuDestinationAccessor gpuDestinationAccessor,
            ApplicationSequencesHelper applicationSequencesHelper,
            LayoutRoot layoutRoot)
        {
            // The tree is built, and its ids validated, before the Layout is created, so a bad
            // layout throws and no Layout object is constructed.
            var treeBuilder = new LayoutTreeBuilder(zoomCommand, playbackCommandManager, showCursors, applicationSequencesHelper) { Layout = layoutRoot };
            LayoutTree tree = treeBuilder.Build();
            // The layout's id and debug name come from the saved root; everything else is passed
            // through unchanged.
            return new Layout(
                layoutRoot.LayoutId,
                layoutRoot.DebugName,
                tree,
                scanConfigurationFactory,
                mergedAxisUpdater,
                businessPipelineConfigurator,
                configureGlobalPipelineThings,
                playbackCommandManager,
                gpuDestinationAccessor);
        }
    }
}
