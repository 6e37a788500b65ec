/*
 * Wraps one LayoutSelector, built from the given layouts and the services it needs, and exposes it
 * as an ILayoutCollection. Disposal, activation and deactivation of the current selection, and the
 * ActivateOnSelection flag are all forwarded to that selector. The collection keeps no state of
 * its own besides the selector.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Implements <see cref="ILayoutCollection"/>.
    /// </summary>
    internal class LayoutCollection : ILayoutCollection, IDisposable
    {
        #region Construction, Finalization, and Destruction

        public LayoutCollection(List<IInternalLayout> layouts,
                                IScanConfigurationFactory scanConfigurationFactory,
                                IBusinessPipelineConfigurator businessPipelineConfigurator,
                                IInternalGroups groups,
                                IPlaybackCommandManager playbackCommandManager,
                                IZoomCommand zoomCommand,
                                IMergedAxisUpdater mergedAxisUpdater,
                                Func<bool> showCursors,
                                IGpuDestinationAccessor gpuDestinationAccessor)
        {
            // The last constructor argument is passed as null. showCursors is handed on as a
            // delegate, so its value is read whenever the selector invokes it rather than being
            // fixed here.
            InternalSelector = new LayoutSelector(layouts, 
                                                  scanConfigurationFactory, 
                                                  mergedAxisUpdater, 
                                                  businessPipelineConfigurator,
                                                  groups, 
                                                  playbackCommandManager, 
                                                  zoomCommand,
                                                  showCursors,
                                                  gpuDestinationAccessor,
                                                  null);
        }
        #endregion

        #region Member Layout Methods

        /// <summary>
        /// Disposal is delegated entirely to the selector created in the constructor.
        /// </summary>
        public void Dispose()
        {
            InternalSelector.Dispose();
        }

        public void EnsureSelectionDeactivated()
        {
            InternalSelector.EnsureSelectionDeactivated();
        }

        public void EnsureSelectionActivated()
        {
            InternalSelector.EnsureSelectionActivated();
        }
        #endregion

        #region Properties
        public ILayoutSelector Selector
        {
            get
            {
                return InternalSelector;
            }
        }

        /// <summary>
        /// Set only in the constructor. Selector exposes the same instance through the public
        /// interface, while internal code uses this concrete type.
        /// </summary>
        internal LayoutSelector InternalSelector { get; private set; }

        /// <summary>
        /// No value is stored here: reads and writes go straight to the selector, so the value seen
        /// is always the selector's current one.
        /// </summary>
        public bool ActivateOnSelection
        {
            get
            {
                return InternalSelector.ActivateOnSelection;
            }

            set
            {
                InternalSelector.ActivateOnSelection = value;
            }
        }
        #endregion
    }
}
