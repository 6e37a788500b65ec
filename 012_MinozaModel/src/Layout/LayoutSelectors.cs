/*
 * Builds three scan-plan layout collections, for the specimen, the probe and the focal-law view.
 * Each collection holds a single layout created from a fixed disposition, and its selector is
 * exposed under a fixed name. The class also maintains a flag that tells whether group probe
 * visualization mode is current. It subscribes to the group selection and, for the selected group,
 * to its formation type. When that type is the total focusing method, it forces the flag to true
 * and locks it read-only. Every layout's scan configuration factory receives this same flag, and
 * Dispose removes both subscriptions and disposes the three collections.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BaseUtil.Net;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Display.Palette;
using Minoza.Model.File;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Allows the selection of different layouts.
    /// </summary>
    internal sealed class LayoutSelectors : ILayoutSelectors, IDisposable
    {
        #region Constants

        /// <summary>
        /// Passed unchanged to each ScanPlanScanConfigurationFactory created in
        /// CreateLayoutFromDisposition, so all three layouts share both values.
        /// </summary>
        private const double TfmAimAmplitudeAxisStart = -15.0;
        private const double TfmAimAmplitudeAxisRange = 15.0;

        #endregion

        #region Member Variables

        /// <summary>
        /// One collection per scan-plan view. Each is created in the constructor and disposed in
        /// Dispose.
        /// </summary>
        private readonly LayoutCollection _specimenLayoutCollection;
        private readonly LayoutCollection _probeLayoutCollection;
        private readonly LayoutCollection _focalLawLayoutCollection;

        private readonly IMergedAxisUpdater _mergedAxisUpdater;
        /// <summary>
        /// Read only through ShowCursors, which is handed to the focal-law layout as a delegate.
        /// The specimen and probe layouts get a delegate that always returns false instead.
        /// </summary>
        private readonly IReadOnlyValueProperty<bool> _showCursors;
        private readonly DisplaySettings _displaySettings;

        private readonly IInternalGroups _groups;
        /// <summary>
        /// The group whose formation type handler is currently attached. It is kept so the handler
        /// can be detached from that same group when the selection changes or on Dispose, and it
        /// may be null when no group is selected.
        /// </summary>
        private IGroup _currentGroup;
        /// <summary>
        /// Starts false. It is forced to true and made read-only while the current group uses the
        /// total focusing method. Otherwise it is only made writable again, keeping whatever value
        /// it had.
        /// </summary>
        private readonly ValueProperty<bool> _isGroupProbeVisualizationModeCurrent;

        private readonly IGpuDestinationAccessor _gpuDestinationAccessor;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;

        #endregion

        #region Public Properties

        /// <summary>
        /// Each selector comes from one of the three collections and receives its name in the
        /// constructor.
        /// </summary>
        public ILayoutSelector LayoutFocalLawSets { get; }
        public ILayoutSelector LayoutSpecimen { get; }
        public ILayoutSelector LayoutProbe { get; }

        /// <summary>
        /// This same instance is passed to every scan configuration factory, so all three layouts
        /// and outside callers observe one shared flag.
        /// </summary>
        public IValueProperty<bool> IsGroupProbeVisualizationModeCurrent => _isGroupProbeVisualizationModeCurrent;

        #endregion

        #region Construction, Finalization, and Destuction
        internal LayoutSelectors(IScanConfigurationFactory factory, 
                                 IBusinessPipelineConfigurator businessPipelineConfigurator,
                                 IInternalGroups groups, 
                                 IZoomCommand zoomCommand,
                                 IInternalSpecimen specimen, 
                                 IChoiceProperty<IProbeAssembly> probeAssemblySelector, 
                                 IPalettes palettes,
                                 IMergedAxisUpdater mergedAxisUpdater,
                                 IReadOnlyValueProperty<bool> showCursors,
                                 DisplaySettings displaySettings,
                                 IGpuDestinationAccessor gpuDestinationAccessor,
                                 ApplicationSequencesHelper applicationSequencesHelper)
        {
            // Only showCursors is null-checked here. groups is dereferenced further down, when the
            // constructor subscribes to its selection.
            _groups = groups;

            if (showCursors == null)
            {
                throw new ArgumentNullException(nameof(showCursors));
            }

            // Built before the layout collections because CreateLayoutFromDisposition passes
            // IsGroupProbeVisualizationModeCurrent to each scan configuration factory. Building it
            // later would hand those factories null.
            _isGroupProbeVisualizationModeCurrent = PropertyBuilderPool.Instance
                .GetLocalValuePropertyBuilderInstance<bool>()
                .SetValue(false)
                .BuildResult();

            // These fields are read inside the Create*LayoutCollection helpers, so they must be
            // assigned before those calls.
            _mergedAxisUpdater = mergedAxisUpdater;
            _showCursors = showCursors;
            _displaySettings = displaySettings;
            _gpuDestinationAccessor = gpuDestinationAccessor;
            _applicationSequencesHelper = applicationSequencesHelper;

            // Playback commands are passed as null for all three collections. Each selector is
            // named right after its collection is created.
            _specimenLayoutCollection = CreateSpecimenLayoutCollection(factory, businessPipelineConfigurator, groups, null, zoomCommand, specimen, probeAssemblySelector, palettes);
            LayoutSpecimen = _specimenLayoutCollection.Selector;
            LayoutSpecimen.NameSelector.Value = "ScanPlanSpecimen";

            _probeLayoutCollection = CreateProbeLayoutCollection(factory, businessPipelineConfigurator, groups, null, zoomCommand, specimen, probeAssemblySelector, palettes);
            LayoutProbe = _probeLayoutCollection.Selector;
            LayoutProbe.NameSelector.Value = "ScanPlanProbe";

            _focalLawLayoutCollection = CreateFocalLawLayoutCollection(factory, businessPipelineConfigurator, groups, null, zoomCommand, specimen, probeAssemblySelector, palettes);
            LayoutFocalLawSets = _focalLawLayoutCollection.Selector;
            LayoutFocalLawSets.NameSelector.Value = "ScanPlanFocalLaw";

            // Subscribed only after all collections exist. UpdateCurrentGroup then runs once, so
            // the flag reflects a group that was already selected at construction and not just
            // later changes.
            _groups.CurrentSelection.PropertyChanged += OnCurrentGroupChanged;
            UpdateCurrentGroup();
        }

        /// <summary>
        /// Only changes of the selection's Value property are handled; any other property
        /// notification from CurrentSelection is ignored.
        /// </summary>
        private void OnCurrentGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(_groups.CurrentSelection.Value)))
            {
                return;
            }

            UpdateCurrentGroup();
        }

        /// <summary>
        /// Moves the formation type handler from the previously tracked group to the newly selected
        /// one, then re-evaluates the flag. Detaching first stops a replaced group from still
        /// driving the flag. No handler is attached on a side where the group or its
        /// FormationSettings is null.
        /// </summary>
        private void UpdateCurrentGroup()
        {
            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged -= OnCurrentGroupFormationChanged;
            }

            _currentGroup = _groups.CurrentSelection.Value;

            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged +=
                    OnCurrentGroupFormationChanged;
            }

            UpdateCurrentFormation();
        }

        private void OnCurrentGroupFormationChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof here also evaluates to "Value", so only changes of the formation type's value
            // trigger a re-evaluation.
            if (!e.PropertyName.Equals(nameof(_currentGroup.FormationSettings.Type.Value)))
            {
                return;
            }

            UpdateCurrentFormation();
        }

        /// <summary>
        /// Example: selecting a TFM group sets the flag to true and read-only. Selecting a non-TFM
        /// group, or none, only clears IsReadOnly, so a true value stays true until something else
        /// changes it. The value is written before IsReadOnly is raised, so the write happens while
        /// the property is still writable.
        /// </summary>
        private void UpdateCurrentFormation()
        {
            if (_currentGroup?.FormationSettings != null &&
                _currentGroup.FormationSettings.Type.Value == FormationType.TotalFocusingMethod)
            {
                _isGroupProbeVisualizationModeCurrent.SetValue(true);
                _isGroupProbeVisualizationModeCurrent.IsReadOnly = true;
            }
            else
            {
                _isGroupProbeVisualizationModeCurrent.IsReadOnly = false;
            }
        }

        /// <summary>
        /// Unsubscribes from the selection first, so no selection change can attach a new formation
        /// handler during teardown. It then detaches from the tracked group and disposes the three
        /// collections.
        /// </summary>
        public void Dispose()
        {
            _groups.CurrentSelection.PropertyChanged -= OnCurrentGroupChanged;

            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged -= OnCurrentGroupFormationChanged;
            }

            _specimenLayoutCollection.Dispose();
            _probeLayoutCollection.Dispose();
            _focalLawLayoutCollection.Dispose();
        }

        /// <summary>
        /// Builds a collection with a single layout from the specimen-weld disposition. Its cursor
        /// delegate always returns false, both for the layout and for the collection.
        /// </summary>
        private LayoutCollection CreateSpecimenLayoutCollection(IScanConfigurationFactory scanConfigurationFactory, 
                                                                IBusinessPipelineConfigurator businessPipelineConfigurator,
                                                                IInternalGroups groups, 
                                                                IPlaybackCommandManager playbackCommands,
                                                                IZoomCommand zoomCommand,
                                                                IInternalSpecimen specimen, 
                                                                IChoiceProperty<IProbeAssembly> probeAssemblySelector,
                                                                IPalettes palettes)
        {
            var layouts = new List<IInternalLayout>()
                              {
                                  CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanSpecimenWeld, groups, playbackCommands, zoomCommand, specimen, probeAssemblySelector, palettes, () => false),
                              };

            // Declared as the interface and cast back afterwards. The cast cannot fail because the
            // object was just created as a LayoutCollection.
            ILayoutCollection layoutCollection = new LayoutCollection(layouts,
                                                                      scanConfigurationFactory,
                                                                      businessPipelineConfigurator,
                                                                      groups,
                                                                      playbackCommands,
                                                                      zoomCommand,
                                                                      _mergedAxisUpdater,
                                                                      () => false,
                                                                      _gpuDestinationAccessor);

            return (LayoutCollection)layoutCollection;
        }

        /// <summary>
        /// Built the same way as the specimen collection, differing only in the probe-wedge
        /// disposition.
        /// </summary>
        private LayoutCollection CreateProbeLayoutCollection(IScanConfigurationFactory scanConfigurationFactory, 
                                                             IBusinessPipelineConfigurator businessPipelineConfigurator,
                                                             IInternalGroups groups, 
                                                             IPlaybackCommandManager playbackCommands, 
                                                             IZoomCommand zoomCommand,
                                                             IInternalSpecimen specimen, 
                                                             IChoiceProperty<IProbeAssembly> probeAssemblySelector,
                                                             IPalettes palettes)
        {
            var layouts = new List<IInternalLayout>()
                              {
                                  CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanProbeWedge, groups, playbackCommands, zoomCommand, specimen, probeAssemblySelector, palettes, () => false),
                              };

            ILayoutCollection layoutCollection = new LayoutCollection(layouts,
                                                                      scanConfigurationFactory, 
                                                                      businessPipelineConfigurator, 
                                                                      groups,
                                                                      playbackCommands, 
                                                                      zoomCommand,
                                                                      _mergedAxisUpdater,
                                                                      () => false,
                                                                      _gpuDestinationAccessor);

            return (LayoutCollection)layoutCollection;
        }

        /// <summary>
        /// The only collection whose cursor visibility follows _showCursors. ShowCursors is passed
        /// as a method group, so the current value is read each time the delegate is invoked.
        /// </summary>
        private LayoutCollection CreateFocalLawLayoutCollection(IScanConfigurationFactory scanConfigurationFactory, 
                                                                IBusinessPipelineConfigurator businessPipelineConfigurator,
                                                                IInternalGroups groups, 
                                                                IPlaybackCommandManager playbackCommands,
                                                                IZoomCommand zoomCommand,
                                                                IInternalSpecimen specimen, 
                                                                IChoiceProperty<IProbeAssembly> probeAssemblySelector, 
                                                                IPalettes palettes)
        {
            var layouts = new List<IInternalLayout>()
                              {
                                  CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanFocalLaw, groups, playbackCommands, zoomCommand, specimen, probeAssemblySelector, palettes, ShowCursors),
                              };

            ILayoutCollection layoutCollection = new LayoutCollection(layouts,
                                                                      scanConfigurationFactory, 
                                                                      businessPipelineConfigurator, 
                                                                      groups, 
                                                                      playbackCommands, 
                                                                      zoomCommand,
                                                                      _mergedAxisUpdater,
                                                                      ShowCursors,
                                                                      _gpuDestinationAccessor);

            return (LayoutCollection)layoutCollection;
        }

        private bool ShowCursors()
        {
            return _showCursors.Value;
        }

        /// <summary>
        /// Each layout gets its own ScanPlanScanConfigurationFactory, built from the specimen, the
        /// probe assembly selection, the groups, the shared flag, the amplitude constants, the
        /// palettes and the display settings.
        /// </summary>
        private IInternalLayout CreateLayoutFromDisposition(LayoutDisposition layoutDisposition, 
                                                            IInternalGroups groups, 
                                                            IPlaybackCommandManager playbackCommands, 
                                                            IZoomCommand zoomCommand, 
                                                            IInternalSpecimen specimen,
                                                            IChoiceProperty<IProbeAssembly> probeAssemblySelector, 
                                                            IPalettes palettes, 
                                                            Func<bool> showCursors)
        {
            var scanConfigurationFactory = new ScanPlanScanConfigurationFactory(specimen, 
                                                                                probeAssemblySelector,
                                                                                groups, 
                                                                                IsGroupProbeVisualizationModeCurrent,
                                                                                TfmAimAmplitudeAxisStart,
                                                                                TfmAimAmplitudeAxisRange, 
                                                                                palettes, 
                                                                                _displaySettings);

            // The layout is created with no business pipeline configurator and no reinitialize
            // callback. The configurator given to the collection is therefore not used for the
            // layout itself.
            return LayoutSelector.CreateLayoutFromDisposition(layoutDisposition, 
                                                              scanConfigurationFactory,
                                                              _mergedAxisUpdater,
                                                              businessPipelineConfigurator: null,
                                                              reinitializeWorkProcessor: null,
                                                              playbackCommands, 
                                                              zoomCommand, showCursors,
                                                              _gpuDestinationAccessor,
                                                              _applicationSequencesHelper);
        }

        #endregion

    }
}
