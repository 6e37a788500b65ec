/*
 * Builds one ProbeSolids entry for each probe assembly offered by each device, giving each entry a
 * first-element indicator and an identifier indicator. It exposes the entries through a choice
 * property whose value follows the current device's selected probe assembly. BindToConfiguration
 * stores the devices, specimen, three axes and display inputs, then rebuilds the entries. It then
 * subscribes to device selection, the device list, each device's probe assembly selection and
 * reset, and the start and range of each axis. UnbindFromConfiguration undoes this. Most public
 * methods return early unless the scene type is one that shows probes.
 */
using System;
using System.Collections.Generic;
using Minoza.Model.Display;
using Minoza.Model.Inspection;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Overlays.PolylineCursor;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Unit;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class ScanPlanProbes : IDisposable
    {
        /// <summary>
        /// One entry per available probe assembly across all devices, rebuilt by
        /// UpdateListOfProbeSolids; the same list instance is handed to the choice property as its
        /// available values.
        /// </summary>
        private readonly List<ProbeSolids> _allProbeSolids = new List<ProbeSolids>();
        private IInternalDevices _devices;
        /// <summary>
        /// Two triggers per device, created by RegisterToDevicesEvents and disposed by
        /// UnregisterFromDevicesEvents.
        /// </summary>
        private readonly List<IDisposable> _devicesDisposable = new List<IDisposable>();
        /// <summary>
        /// The entry associated with the current device's selected probe assembly, or null; the
        /// choice property reads and writes it.
        /// </summary>
        private IProbeSolids _currentProbeSolid;
        private bool _displayProbeAndWedge;
        /// <summary>
        /// When true, only the entry of the current probe assembly can be shown, and only if
        /// _displayProbeAndWedge is also true.
        /// </summary>
        private bool _displayCurrentProbeOnly;
        private readonly SimpleChoiceProperty<IProbeSolids> _probeSolidsProperty;
        private ISpecimen _specimen;
        private IAxis _scanAxis;
        private IAxis _volumetricIndexAxis;
        private IAxis _depthAxis;
        private Perspective _perspective;
        private SceneType _sceneType;
        private IDisplaySettings _displaySettings;
        private IGlobalPatch _globalPatch;

        public IChoiceProperty<IProbeSolids> ProbeSolidsSelector { get { return _probeSolidsProperty; } }

        public ScanPlanProbes()
        {
            // The property's getter and setter close over this instance's fields, so it reflects
            // later rebuilds without being recreated.
            _probeSolidsProperty = InitializeProbeSolidsProperty();
        }

        public void Dispose()
        {
            // Runs the same scene-type guard as UnbindFromConfiguration.
            UnbindFromConfiguration();
        }

        public void BindToConfiguration(IInternalDevices devices, ISpecimen specimen, IAxis scanAxis, IAxis volumetricIndexAxis, IAxis depthAxis,
            Perspective perspective, SceneType sceneType, bool displayProbeAndWedge, bool displayCurrentProbeOnly, IDisplaySettings displaySettings, IGlobalPatch globalPatch)
        {
            // The scene type is stored before the guard, so both this check and the
            // UnbindFromConfiguration call below use the new type.
            _sceneType = sceneType;
            if (!AreProbesDisplayed())
            {
                return;
            }

            // Drops the previous subscriptions and indicators first, so handlers are not attached
            // twice when binding again.
            UnbindFromConfiguration();
            _devices = devices;
            _displayProbeAndWedge = displayProbeAndWedge;
            _displayCurrentProbeOnly = displayCurrentProbeOnly;
            _specimen = specimen;
            _scanAxis = scanAxis;
            _volumetricIndexAxis = volumetricIndexAxis;
            _depthAxis = depthAxis;
            _perspective = perspective;
            _displaySettings = displaySettings;
            _globalPatch = globalPatch;
            // Runs before any subscription and dereferences _devices.Selector.CurrentDevice, so a
            // current device must exist at bind time.
            UpdateEverything();
            
            RegisterToDevicesEvents();
            _devices.Selector.CurrentDeviceChanged += OnCurrentDeviceChanged;
            _devices.DevicesChanged += OnDevicesChanged;

            // All six axis properties share one handler, which re-reads every start and range
            // rather than only the sender.
            _scanAxis.Start.PropertyChanged += OnAxisChanged;
            _scanAxis.Range.PropertyChanged += OnAxisChanged;
            _volumetricIndexAxis.Start.PropertyChanged += OnAxisChanged;
            _volumetricIndexAxis.Range.PropertyChanged += OnAxisChanged;
            _depthAxis.Start.PropertyChanged += OnAxisChanged;
            _depthAxis.Range.PropertyChanged += OnAxisChanged;
        }

        public void UnbindFromConfiguration()
        {
            if (!AreProbesDisplayed())
            {
                return;
            }

            if (_devices != null)
            {
                _devices.Selector.CurrentDeviceChanged -= OnCurrentDeviceChanged;
                _devices.DevicesChanged -= OnDevicesChanged;
            }

            if (_scanAxis != null)
            {
                _scanAxis.Start.PropertyChanged -= OnAxisChanged;
                _scanAxis.Range.PropertyChanged -= OnAxisChanged;
            }

            if (_volumetricIndexAxis != null)
            {
                _volumetricIndexAxis.Start.PropertyChanged -= OnAxisChanged;
                _volumetricIndexAxis.Range.PropertyChanged -= OnAxisChanged;
            }

            if (_devices != null)
            {
                _depthAxis.Start.PropertyChanged -= OnAxisChanged;
                _depthAxis.Range.PropertyChanged -= OnAxisChanged;
            }
            
            // Disposes each entry's first-element indicator before the list is emptied.
            foreach (ProbeSolids probeSolids in _allProbeSolids)
            {
                probeSolids.InternalScanPlanFirstElementIndicator?.Dispose();
            }
            _allProbeSolids.Clear();
            // Empties the choice property's options so it offers nothing while unbound.
            _probeSolidsProperty.ChangeAvailableValues(Array.Empty<IProbeSolids>());
            _currentProbeSolid = null;
            _devices = null;
            _specimen = null;
            _scanAxis = null;
            _volumetricIndexAxis = null;
            _depthAxis = null;
            _displaySettings = null;
            _globalPatch = null;
            // Device triggers are released last; they hold their own references to the selectors,
            // so clearing _devices above does not affect them.
            UnregisterFromDevicesEvents();
        }

        /// <summary>
        /// An entry is visible when _displayProbeAndWedge is true and, with the current-only filter
        /// on, when it belongs to the current probe assembly. For example, with both flags true, an
        /// entry for another assembly is hidden, and its elements are hidden too.
        /// </summary>
        public void UpdateProbeSolidsVisibility()
        {
            if (!AreProbesDisplayed())
            {
                return;
            }
            
            IProbeAssembly currentProbe = _devices.Selector.CurrentDevice.ProbeAssemblySelector.Value;
            foreach (ProbeSolids probeSolids in _allProbeSolids)
            {
                if (probeSolids != null)
                {
                    bool displayProbeSolids = _displayProbeAndWedge;
                    if (_displayCurrentProbeOnly)
                    {
                        displayProbeSolids &= probeSolids.IsAssociatedWith(currentProbe);
                    }
                    probeSolids.AreSolidsVisible.Value = displayProbeSolids;
                    probeSolids.InternalScanPlanIdentifierIndicator.SetProbeVisibility(displayProbeSolids);

                    // Element visibility is derived from solids visibility, so elements can never
                    // show while their solids are hidden.
                    bool displayElements = AreElementsVisible(displayProbeSolids);
                    probeSolids.AreElementsVisible.Value = displayElements;
                    probeSolids.InternalScanPlanFirstElementIndicator.SetVisibility(displayElements);
                }
            }
        }

        public void SetDisplayCurrentProbeOnly(bool displayCurrentProbeOnly)
        {
            if (!AreProbesDisplayed())
            {
                return;
            }

            _displayCurrentProbeOnly = displayCurrentProbeOnly;
            UpdateProbeSolidsVisibility();
        }

        public void SetPerspective(Perspective perspective)
        {
            if (!AreProbesDisplayed())
            {
                return;
            }

            _perspective = perspective;
            // Pushes the perspective into both indicators of every entry; entries built later take
            // _perspective in their constructors.
            foreach (ProbeSolids probeSolids in _allProbeSolids)
            {
                probeSolids.InternalScanPlanFirstElementIndicator.SetPerspective(_perspective);
                probeSolids.InternalScanPlanIdentifierIndicator.SetPerspective(_perspective);
            }
        }

        /// <summary>
        /// This method has no scene-type guard; when unbound, the list is empty and the loop does
        /// nothing.
        /// </summary>
        public void SetAnnotationsVisibility(bool showAnnotations)
        {
            foreach (ProbeSolids probeSolids in _allProbeSolids)
            {
                probeSolids.InternalScanPlanIdentifierIndicator.SetAnnotationsVisibility(showAnnotations);
            }
        }

        /// <summary>
        /// Probes are shown for five scene types; every other type makes the guarded methods return
        /// immediately.
        /// </summary>
        private bool AreProbesDisplayed()
        {
            return _sceneType == SceneType.WedgePreview || 
                  _sceneType == SceneType.PartAndWeld || 
                  _sceneType == SceneType.ProbeAndWedge || 
                  _sceneType == SceneType.Scanning || 
                  _sceneType == SceneType.CalibrationGroups;
        }

        private void OnAxisChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes of Value matter; notifications for other properties of the axis start
            // or range are ignored.
            if (e.PropertyName != nameof(IValueProperty<double>.Value))
            {
                return;
            }

            foreach (ProbeSolids probe in _allProbeSolids)
            {
                double start = _scanAxis.Start.Value;
                double range = _scanAxis.Range.Value;

                double startVolumetricIndex = _volumetricIndexAxis.Start.Value;
                double rangeVolumetricIndex = _volumetricIndexAxis.Range.Value;

                double startDepth = _depthAxis.Start.Value;
                double rangeDepth = _depthAxis.Range.Value;
                // Sends the current limits of all three axes to each first-element indicator, so
                // every indicator sees the same values.
                probe.InternalScanPlanFirstElementIndicator.UpdateAxis(start, range, startVolumetricIndex, rangeVolumetricIndex, startDepth, rangeDepth);
            }
        }

        private void UpdateEverything()
        {
            // Order matters: the current entry is looked up in the newly built list, and
            // visibility is then computed over that list before the choice property is told about
            // the new options and value.
            UpdateListOfProbeSolids();
            UpdateCurrentProbeSolids();
            UpdateProbeSolidsVisibility();
            _probeSolidsProperty.ChangeAvailableValues(_allProbeSolids);
            _probeSolidsProperty.NotifyValuePropertyChanged();
        }

        private void RegisterToDevicesEvents()
        {
            // For each device, one trigger reacts to a change of the selected probe assembly and
            // one reacts to a reset of its available assemblies, which rebuilds everything.
            foreach (IInternalDevice internalDevice in _devices.InternalItems)
            {
                PropertyChangeActionTrigger trigger = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(internalDevice.ProbeAssemblySelector, OnCurrentProbeAssemblyChanged);
                CollectionChangeActionTrigger triggerCollection = CollectionChangeActionTriggerFactory.CreateResetActionTrigger(internalDevice.ProbeAssemblySelector.AvailableValues, OnProbeAssemblyCollectionReset);
                _devicesDisposable.Add(trigger);
                _devicesDisposable.Add(triggerCollection);
            }
        }

        private void OnCurrentProbeAssemblyChanged(IProbeAssembly probeAssembly)
        {
            UpdateCurrentSelection();
        }

        private void UpdateCurrentSelection()
        {
            // Visibility is recomputed here only when the current-only filter is on.
            if (_displayCurrentProbeOnly)
            {
                UpdateProbeSolidsVisibility();
            }
            
            UpdateCurrentProbeSolids();
            // Raises a value change even if the same entry is still current.
            _probeSolidsProperty.NotifyValuePropertyChanged();
        }

        private void OnProbeAssemblyCollectionReset()
        {
            UpdateEverything();
        }

        private void UnregisterFromDevicesEvents()
        {
            foreach (IDisposable disposable in _devicesDisposable)
            {
                disposable.Dispose();
            }
            _devicesDisposable.Clear();
        }

        private bool AreElementsVisible(bool areSolidsVisible)
        {
            // The checks run in order. Pipe or curved plate scanned circumferentially, or a plate,
            // hides elements. So does having no selected assembly, or a dual-element or dual
            // linear array pulser. Otherwise, the result equals solids visibility.
            PartType partType = _specimen.PartType.Value;
            if ((partType == PartType.Pipe || partType == PartType.CurvedPlate) && _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return false;
            }

            if (partType == PartType.CurvedPlate && _specimen.Pipe.ScanOrientation.Value == ScanOrientation.Circumferential)
            {
                return false;
            }

            if (partType == PartType.Plate)
            {
                return false;
            }

            // The decision uses the current device's probe assembly, so every entry gets the same
            // answer apart from its own solids visibility.
            IProbeAssembly probeAssembly = _devices.Selector.CurrentDevice.ProbeAssemblySelector.Value;
            if (probeAssembly == null)
            {
                return false;
            }

            ProbeConfigurationType probeConfiguration = probeAssembly.Pulser.ProbeConfiguration;
            if (probeConfiguration == ProbeConfigurationType.DualElement || probeConfiguration == ProbeConfigurationType.DualLinearArray)
            {
                return false;
            }

            return areSolidsVisible;
        }

        private void OnCurrentDeviceChanged()
        {
            UpdateCurrentSelection();
        }

        private void OnDevicesChanged()
        {
            // Triggers are dropped before the rebuild and recreated afterwards, so they match the
            // new device list.
            UnregisterFromDevicesEvents();
            UpdateEverything();
            RegisterToDevicesEvents();
        }

        private void UpdateListOfProbeSolids()
        {
            // The list is cleared without disposing indicators here; only UnbindFromConfiguration
            // disposes them.
            _allProbeSolids.Clear();
            // Axis limits are read once and shared by every new first-element indicator.
            double start = _scanAxis.Start.Value;
            double range = _scanAxis.Range.Value;
            
            double startVolumetricIndex = _volumetricIndexAxis.Start.Value;
            double rangeVolumetricIndex = _volumetricIndexAxis.Range.Value;

            double startDepth = _depthAxis.Start.Value;
            double rangeDepth = _depthAxis.Range.Value;
            foreach (IInternalDevice internalDevice in _devices.InternalItems)
            {
                foreach (IProbeAssembly probeAssembly in internalDevice.ProbeAssemblySelector.AvailableValues)
                {
                    // The receiver geometry is null when the assembly has no receiver value; the
                    // pulser geometry is always passed.
                    ProbeSolids visual = new ProbeSolids(probeAssembly.Pulser.Geometry, probeAssembly.Receiver.Value?.Geometry)
                    {
                        InternalScanPlanFirstElementIndicator = new FirstElementIndicator(probeAssembly, start, range, startVolumetricIndex, rangeVolumetricIndex, startDepth, rangeDepth, _perspective, _globalPatch, _displaySettings.UnitSystem.Value),
                        InternalScanPlanIdentifierIndicator = new ProbeIdentifierIndicator(probeAssembly, _perspective, _displaySettings.ShowAnnotations)
                    }; 
                    _allProbeSolids.Add(visual);
                }
            }
        }

        /// <summary>
        /// The first entry associated with the current assembly wins; _currentProbeSolid falls back
        /// to null when no entry matches.
        /// </summary>
        private void UpdateCurrentProbeSolids()
        {
            IProbeAssembly currentProbeAssembly = _devices.Selector.CurrentDevice.ProbeAssemblySelector.Value;
            foreach (ProbeSolids probeSolids in _allProbeSolids)
            {
                if (probeSolids.IsAssociatedWith(currentProbeAssembly))
                {
                    _currentProbeSolid = probeSolids;
                    return;
                }
            }
            _currentProbeSolid = null;
        }

        private SimpleChoiceProperty<IProbeSolids> InitializeProbeSolidsProperty()
        {
            // Choosing a value from outside sets the current entry and, with the current-only
            // filter on, refreshes visibility. The options are the live _allProbeSolids list, and
            // the property is never read-only.
            return new SimpleChoiceProperty<IProbeSolids>(getValue: () => _currentProbeSolid,
                                                          setValue: value => { _currentProbeSolid = value; if (_displayCurrentProbeOnly) { UpdateProbeSolidsVisibility(); } },
                                                          availableValues: _allProbeSolids,
                                                          isReadonly: () => false);
        }
    }
}
