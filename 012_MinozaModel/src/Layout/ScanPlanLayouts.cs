/*
 * Holds the single active scan-plan layout, rebuilds it for each scene type, and keeps the "show
 * current group only" flag in step with the current group's formation. The constructor binds a
 * MultiDeviceCurrentGroupNotifier to the device selector. On a group change, UpdateCurrentGroup
 * moves the formation-type subscription from the old group to the new one and then recomputes the
 * flag. Conventional formation forces the flag to true and makes it read-only; any other formation
 * only unlocks it. CreateLayout disposes the previous layout before building a new one through
 * LayoutSelector from a disposition. DisposeLayout clears the field, so ResetZoom and
 * SetEnableZoomingMode then do nothing.
 */
using System;
using System.ComponentModel;

using BaseUtil.Net.Value.Presentation;

using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Scans;
using Minoza.Model.Setup.Layout;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Layout
{
    internal sealed class ScanPlanLayouts : IScanPlanLayouts, IDisposable
    {
        #region Fields

        /// <summary>
        /// Invoked on every layout creation, so each layout gets the updater available at that
        /// moment rather than one captured at construction.
        /// </summary>
        private readonly Func<IMergedAxisUpdater> _mergedAxisUpdaterAccessor;
        /// <summary>
        /// Read through ShowCursors each time the focal-law layout evaluates its delegate, so later
        /// changes to this flag reach a layout that already exists.
        /// </summary>
        private readonly IReadOnlyValueProperty<bool> _showCursors;
        /// <summary>
        /// Owned here: replaced in CreateLayout after the old one is disposed, null before the
        /// first CreateLayout and after DisposeLayout.
        /// </summary>
        private IInternalLayout _layout;
        /// <summary>
        /// The group whose formation-type property currently has OnCurrentGroupFormationChanged
        /// attached; null when the notifier reports no group.
        /// </summary>
        private IGroup _currentGroup;
        /// <summary>
        /// Backed by the two fields below through getter, setter and readonly delegates, so
        /// UpdateCurrentFormation must raise notifications explicitly after writing those fields.
        /// </summary>
        private readonly SimpleValueProperty<bool> _showCurrentGroupOnlyProperty;
        private bool _showCurrentGroupOnly;
        private bool _isShowCurrentGroupOnlyReadonly;
        private readonly ApplicationSequencesHelper _applicationSequencesHelper;
        private readonly IInternalUltrasoundController _ultrasoundController;
        private readonly Func<IZoomCommand> _zoomCommandAccessor;

        private readonly MultiDeviceCurrentGroupNotifier _multiDeviceCurrentGroupNotifier;

        #endregion //Fields

        #region Properties

        /// <summary> Current layout. </summary>
        public ILayout CurrentLayout => _layout;

        /// <summary>
        /// Whether to display only the focal law of the current group of the group probe.
        /// </summary>
        public IValueProperty<bool> IsGroupProbeVisualizationModeCurrent => _showCurrentGroupOnlyProperty;

        #endregion

        /// <summary>
        /// Fields are assigned before the notifier is bound and UpdateCurrentGroup runs, because
        /// UpdateCurrentFormation uses _showCurrentGroupOnlyProperty.
        /// </summary>
        internal ScanPlanLayouts(IInternalUltrasoundController ultrasoundController, Func<IZoomCommand> zoomCommandAccessor, Func<IMergedAxisUpdater> mergedAxisUpdaterAccessor, IReadOnlyValueProperty<bool> showCursors, ApplicationSequencesHelper applicationSequencesHelper)
        {
            if (showCursors == null) throw new ArgumentNullException(nameof(showCursors));

            _ultrasoundController = ultrasoundController;
            _zoomCommandAccessor = zoomCommandAccessor;
            _showCurrentGroupOnlyProperty = CreateShowCurrentGroupOnly();
            _mergedAxisUpdaterAccessor = mergedAxisUpdaterAccessor;
            _showCursors = showCursors;
            _applicationSequencesHelper = applicationSequencesHelper;

            IDeviceSelector selector = ultrasoundController.Devices.Selector;
            _multiDeviceCurrentGroupNotifier = new MultiDeviceCurrentGroupNotifier();
            _multiDeviceCurrentGroupNotifier.BindToConfiguration(selector, OnCurrentGroupChanged);

            // Establishes the initial group, its formation subscription and the flag state,
            // whatever the binding above does.
            UpdateCurrentGroup();
        }

        public void Dispose()
        {          
            _multiDeviceCurrentGroupNotifier.Dispose();

            // Detaches from the current group's formation type so that group's event no longer
            // references this instance.
            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged -= OnCurrentGroupFormationChanged;
            }
        }

        /// <summary>
        /// Create a new <see cref="ILayout"/> to adapt the current SceneType.
        /// </summary>
        public ILayout CreateLayout(SceneType sceneType)
        {
            // Only one layout is owned at a time, so the previous one is disposed before it is
            // replaced.
            if (_layout != null)
                _layout?.Dispose();
            _layout = InternalCreateLayout(sceneType);

            return _layout;
        }

        /// <summary> Reset zoom of current layout. </summary>
        public void ResetZoom()
        {
            _layout?.ResetZoom();
        }

        /// <summary> Set the zooming mode for the current layout.</summary>
        /// <param name="enableZoomingMode">Whether the zooming mode shall be enabled. </param>
        public void SetEnableZoomingMode(bool enableZoomingMode)
        {
            if (_layout == null)
                return;

            _layout.IsZoomingModeEnabled.Value = enableZoomingMode;
        }

        public void DisposeLayout()
        {
            _layout?.Dispose();
            _layout = null;
        }

        /// <summary>
        /// The readonly delegate reads _isShowCurrentGroupOnlyReadonly, so consumers see the
        /// property as locked while conventional formation is active. The setter only stores the
        /// value and raises no notification.
        /// </summary>
        private SimpleValueProperty<bool> CreateShowCurrentGroupOnly()
        {
            return new SimpleValueProperty<bool>(
                                  () => _showCurrentGroupOnly,
                                  showCurrentGroupOnly =>
                                  {
                                      _showCurrentGroupOnly = showCurrentGroupOnly;
                                  },
                                  () => _isShowCurrentGroupOnlyReadonly
                                  );
        }

        private IInternalLayout InternalCreateLayout(SceneType sceneType)
        {
            // Fetched once per layout and shared by whichever disposition is built.
            IZoomCommand zoomCommand = _zoomCommandAccessor.Invoke();

            switch (sceneType)
            {
                case SceneType.PartAndWeld:
                    return CreateSpecimenLayout(zoomCommand);
                case SceneType.ProbeAndWedge:
                    return CreateProbeLayout(zoomCommand);
                // FocalLaw and any unlisted scene type both produce the focal-law layout.
                case SceneType.FocalLaw:
                default:
                    return CreateFocalLawLayout(zoomCommand);
            }
        }

        private void OnCurrentGroupChanged()
        {
            UpdateCurrentGroup();
        }

        private void UpdateCurrentGroup()
        {
            // Unsubscribes from the previous group before replacing it, so that group's later
            // formation changes no longer recompute the flag.
            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged -= OnCurrentGroupFormationChanged;
            }

            _currentGroup = _multiDeviceCurrentGroupNotifier.CurrentGroup;

            if (_currentGroup?.FormationSettings != null)
            {
                _currentGroup.FormationSettings.Type.PropertyChanged += OnCurrentGroupFormationChanged;
            }

            // Runs on every group switch. Moving from a conventional group to one with another
            // formation therefore unlocks the flag.
            UpdateCurrentFormation();
        }

        private void OnCurrentGroupFormationChanged(object sender, PropertyChangedEventArgs e)
        {
            // nameof yields "Value", so only changes of the formation type's Value property pass.
            if (!e.PropertyName.Equals(nameof(IGroup.FormationSettings.Type.Value)))
                return;

            UpdateCurrentFormation();
        }

        private void UpdateCurrentFormation()
        {
            // Example: a Conventional group sets the flag to true and locks it. If the next group
            // has another formation, only the lock is cleared, and the flag stays true until it is
            // written again.
            if (_currentGroup?.FormationSettings != null && _currentGroup.FormationSettings.Type.Value == FormationType.Conventional)
            {
                _showCurrentGroupOnly = true;
                _isShowCurrentGroupOnlyReadonly = true;
                _showCurrentGroupOnlyProperty.NotifyValuePropertyChanged();
                _showCurrentGroupOnlyProperty.NotifyIsReadonlyPropertyChanged();
            }
            else
            {
                _isShowCurrentGroupOnlyReadonly = false;
                _showCurrentGroupOnlyProperty.NotifyIsReadonlyPropertyChanged();
            }
        }

        private IInternalLayout CreateSpecimenLayout(IZoomCommand zoomCommand)
        {
            // Specimen and probe layouts pass a delegate that returns false, so cursors are off
            // there; only the focal-law layout follows _showCursors.
            return CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanSpecimenWeld, zoomCommand, () => false);
        }

        private IInternalLayout CreateProbeLayout(IZoomCommand zoomCommand)
        {
            return CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanProbeWedge, zoomCommand, () => false);
        }

        private IInternalLayout CreateFocalLawLayout(IZoomCommand zoomCommand)
        {
            return CreateLayoutFromDisposition(LayoutDispositionDatabase.ScanPlanFocalLaw, zoomCommand, ShowCursors);
        }

        private bool ShowCursors()
        {
            return _showCursors.Value;
        }

        private IInternalLayout CreateLayoutFromDisposition(LayoutDisposition layoutDisposition, IZoomCommand zoomCommand, Func<bool> showCursors)
        {
            // A new factory is built per layout and receives the live flag property rather than
            // its current value.
            var scanConfigurationFactory = new ScanPlanScanConfigurationFactory(_ultrasoundController, IsGroupProbeVisualizationModeCurrent);
            IMergedAxisUpdater mergedAxisUpdater = _mergedAxisUpdaterAccessor.Invoke();
            // The business pipeline configurator, global pipeline callback, playback manager and
            // GPU destination accessor are all passed as null for scan-plan layouts.
            return LayoutSelector.CreateLayoutFromDisposition(
                layoutDisposition,
                scanConfigurationFactory,
                mergedAxisUpdater,
                businessPipelineConfigurator: null,
                configureGlobalPipelineThings: null,
                playbackCommandManager: null,
                gpuDestinationAccessor: null,
                applicationSequencesHelper: _applicationSequencesHelper,
                zoomCommand: zoomCommand,
                showCursors: showCursors);
        }
    }
}
