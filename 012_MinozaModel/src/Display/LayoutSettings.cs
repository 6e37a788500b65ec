/*
 * Keeps the display layout choice consistent with the inspection groups, the application state,
 * the inspection type and each group's settings. A fixed table of layout definitions is filtered
 * into an observable list of offered layouts; the layout choice property draws its items from that
 * list and its value from _layoutId. Changes to the current group, the group list, the state or
 * the current group's thickness source, gate settings, formation type or data source re-filter the
 * list. They then move the choice to the requested layout, its fallback or a layout remembered per
 * technology and group mode. A changed layout value rebuilds the shown layout through the layout
 * selector. A technology-tracking flag and a restore-group flag keep these handlers from undoing
 * each other's changes while one of them is running.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.Data;
using Minoza.Model.File;
using Minoza.Model.Inspection;
using Minoza.Model.Layout;
using Minoza.Model.Playback;
using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;
using InspectionTechnique = Minoza.Model.UltrasoundTechnology.SingleElement.InspectionTechnique;

namespace Minoza.Model.Display
{
    internal sealed class LayoutSettings : IDisposable
    {
        /// <summary>
        /// Named boolean values for the LayoutDefinition flag arguments in BuildSupportedLayouts,
        /// so each table entry reads as the condition it sets rather than as a bare true or false.
        /// </summary>
        private const bool RequiresAGateOnCurrentGroup = true;
        private const bool DoesNotRequireAGateOnCurrentGroup = false;
        private const bool RequiresAGateOnAPaGroup = true;
        private const bool DoesNotRequireAGateOnAPaGroup = false;
        private const bool RequiresAtLeastOnePaAndOneUtGroup = true;
        private const bool DoesNotRequireAtLeastOnePaAndOneUtGroup = false;
        private const bool DoesNotRequireContextTrackingNormal = false;
        private const bool RequireContextTrackingNormal = true;
        private const bool DoesNotRequireAnalysisStateWhenRaster = false;
        private const bool RequiresAnalysisStateWhenRaster = true;
        /// <summary>
        /// Backing store for the layout choice: read by the choice value's getter and written by
        /// SetLayouId. The constructor overwrites this initial value with the first offered layout.
        /// </summary>
        private LayoutType _layoutId = LayoutType.S;
        private readonly ChoiceProperty<LayoutType> _layoutIdProperty;
        /// <summary>
        /// Layouts currently offered, shared with the layout choice value as its external item
        /// list. It is only ever replaced as a whole through Swap in UpdateLayoutList.
        /// </summary>
        private readonly LocalObservableList<LayoutType> _availableLayouts;
        private readonly IChoiceProperty<IGroup> _groupSelector;
        /// <summary>
        /// Fixed table built once, keyed by layout type. It is the only source of supported
        /// technologies, group mode and fallback for each layout.
        /// </summary>
        private readonly Dictionary<LayoutType, LayoutDefinition> _supportedLayouts;
        private readonly SimpleChoiceProperty<LayoutGroupMode> _layoutGroupMode;
        private readonly SimpleChoiceProperty<LayoutScreenMode> _layoutScreenMode;
        private readonly LayoutByTechnology _layoutSelectionByTechnology;
        private readonly IBusinessCore _businessCore;
        /// <summary>
        /// Backing stores for the group mode and screen mode properties. They are read and written
        /// through the lambdas passed to SimpleChoiceProperty.
        /// </summary>
        private LayoutGroupMode _layoutGroupModeValue;
        private LayoutScreenMode _layoutScreenModeValue;
        private readonly IChoiceValue<InspectionType> _inspectionTypeSource;
        /// <summary>
        /// The current group's thickness source, data source and formation settings, with handlers
        /// attached. They are replaced together by SetCurrentGroup and detached in Dispose.
        /// </summary>
        private IChoiceProperty<IThicknessSource> _thicknessSource;
        private IChoiceProperty<DataSourceType> _dataSourceType;
        /// <summary>
        /// Technology of the group seen by the last SetCurrentGroup. OnFormationTypeChanged
        /// compares against it to spot a group whose technology changed in place.
        /// </summary>
        private Technology? _groupTechnology;
        /// <summary>
        /// When false, SetLayouId stores the layout but does not remember it as the choice for the
        /// current technology and mode. Fallbacks and list refreshes therefore do not overwrite the
        /// user's remembered choice.
        /// </summary>
        private bool _updateLayoutByTechnology;
        /// <summary>
        /// Set while LayoutIdProperty_PropertyChanged switches the current group.
        /// OnCurrentGroupChanged then skips choosing a layout by technology for that switch.
        /// </summary>
        private bool _isChangingGroupBecauseLayoutNotSupported;
        /// <summary>
        /// Set while LayoutConditionChanged refreshes the list and intends to put the original
        /// group back. LayoutIdProperty_PropertyChanged does not move the group during that window.
        /// </summary>
        private bool _willRestoreGroup;
        private IInternalFormationSettings _formationSettings;
        public IChoiceProperty<LayoutType> LayoutId => _layoutIdProperty;
        public IChoiceProperty<LayoutGroupMode> LayoutGroupMode => _layoutGroupMode;
        public IChoiceProperty<LayoutScreenMode> LayoutScreenMode => _layoutScreenMode;

        public IInternalLayoutSelector Layout { get; }

        public LayoutSettings(
            IChoiceProperty<IGroup> groupSelector,
            IBusinessCore businessCore,
            IInternalLayoutSelector layoutSelector)
        {
            // All three dependencies are used unconditionally below and in the handlers, so null
            // is rejected up front.
            groupSelector.ThrowIfNull(nameof(groupSelector));
            businessCore.ThrowIfNull(nameof(businessCore));
            layoutSelector.ThrowIfNull(nameof(layoutSelector));

            _businessCore = businessCore;
            _groupSelector = groupSelector;
            _inspectionTypeSource = _businessCore.Encoding.InspectionType;
            _inspectionTypeSource.PropertyChanged += OnInspectionTypeSourcePropertyChanged;

            // The table must exist before SetCurrentGroup, because handlers attached there can
            // call code that looks layouts up in it.
            _supportedLayouts = BuildSupportedLayouts();

            // Subscribes to the current group's thickness source, gate settings, formation type and
            // data source before the layout list is built, so later changes to them re-check the
            // layout.
            SetCurrentGroup();

            Layout = layoutSelector;

            // Built before the layout list because GetAvailableLayouts reads
            // _layoutGroupModeValue, which still holds its default at this point.
            _layoutGroupMode = InitializeLayoutGroupMode();

            // Initialize _availableLayouts before _layoutIdProperty.
            _availableLayouts = new LocalObservableList<LayoutType>();
            _availableLayouts.AddRange(GetAvailableLayouts(_businessCore.CurrentState));

            // The index requires at least one offered layout. If no group is current,
            // GetAvailableLayouts returns an empty list and this would throw.
            _layoutId = _availableLayouts[0];

            var layoutIdValue = ValueBuilderPool.Instance
                .GetChoiceValueBuilderInstance<LayoutType>()
                .SetAvailableItemsExternal(_availableLayouts)
                .SetValue(
                    () => _layoutId,
                    SetLayouId)
                .BuildResult();
            
            // Any later change to the layout value rebuilds the displayed layout through
            // OnLayoutIdValueChanged.
            layoutIdValue.ValueChanged += OnLayoutIdValueChanged;

            _layoutIdProperty = PropertyBuilderPool.Instance
                .GetChoicePropertyBuilderInstance<LayoutType>()
                .SetSourceValue(layoutIdValue)
                .BuildResult("Layout");

            _layoutIdProperty.UpdateDebugInformation(GetType().FullName, ".ctor");
            // Attached after the property is built, so the initial value does not trigger the
            // group-switching check.
            _layoutIdProperty.PropertyChanged += LayoutIdProperty_PropertyChanged;

            _layoutScreenMode = InitializeLayoutScreenMode();

            // Enabled only once the choice property exists. Until then the && in SetLayouId stops
            // any call before it reaches _layoutSelectionByTechnology, which is still null.
            _updateLayoutByTechnology = true;
            _layoutSelectionByTechnology = new LayoutByTechnology();
            // Seeds the per-technology memory with the starting layout for the current group's
            // technology and mode.
            _layoutSelectionByTechnology.SetCurrentLayout(_layoutId, _groupSelector.Value.GroupTechnology.Value, _layoutGroupModeValue);

            // Group handlers are attached last because they use every field set above.
            groupSelector.PropertyChanged += OnCurrentGroupChanged;
            groupSelector.AvailableValues.CollectionChanged += OnGroupQuantityChanged;
        }

        /// <summary>
        /// Detaches every handler attached by the constructor and SetCurrentGroup, then disposes
        /// the owned choice property and layout list.
        /// </summary>
        public void Dispose()
        {
            if (_thicknessSource != null)
            {
                _thicknessSource.PropertyChanged -= OnThicknessSourcePropertyChanged;
            }

            if (_dataSourceType != null)
            {
                _dataSourceType.PropertyChanged -= OnDataSourceTypePropertyChanged;
            }

            if (_formationSettings != null)
            {
                _formationSettings.IsGateEnabledChanged -= OnGateEnabledChanged;
                _formationSettings.Type.PropertyChanged -= OnFormationTypeChanged;
            }

            _groupSelector.PropertyChanged -= OnCurrentGroupChanged;
            _groupSelector.AvailableValues.CollectionChanged -= OnGroupQuantityChanged;
            _inspectionTypeSource.PropertyChanged -= OnInspectionTypeSourcePropertyChanged;
            _layoutIdProperty.PropertyChanged -= LayoutIdProperty_PropertyChanged;
            _layoutIdProperty?.Dispose();
            _availableLayouts?.Dispose();
        }

        /// <summary>
        /// A state change can alter which layouts qualify, since IsAvailable receives the state, so
        /// the list is rebuilt for the new state.
        /// </summary>
        public void OnStateChanged(State newState)
        {
            UpdateLayoutList(newState);
        }

        private void SetCurrentGroup()
        {
            // A group that is not an IInternalGroup yields nulls below: the previous group's
            // handlers are detached, none are attached and _groupTechnology becomes null.
            var group = _groupSelector.Value as IInternalGroup;
            // current has changed we need to update the thickness source
            SetThicknessSource(group?.ThicknessSource);
            SetFormationSettings(group?.InternalFormationSettings);
            SetDataSource(group?.DataSource);
            _groupTechnology = group?.GroupTechnology.Value;
        }

        /// <summary>
        /// Runs in multiple-group mode only. If the newly chosen layout cannot show the current
        /// group's technology, it selects the first group, in selector order, whose technology the
        /// layout supports. For example, a current UT group and a PA-only layout select the first
        /// PA group.
        /// </summary>
        private void LayoutIdProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals(nameof(_layoutIdProperty.Value)))
            {
                return;
            }

            if (_layoutGroupModeValue != Display.LayoutGroupMode.Multiple)
            {
                return;
            }

            if (_willRestoreGroup)
            {
                return;
            }

            // Layouts missing from the table carry no technology rule, so the group is left as it
            // is.
            if (!_supportedLayouts.TryGetValue(_layoutIdProperty.Value, out var layoutDefinition))
            {
                return;
            }

            var currentTechnology = _groupSelector.Value.GroupTechnology.Value;

            if (!layoutDefinition.SupportedTechnologies.Contains(currentTechnology))
            {
                _isChangingGroupBecauseLayoutNotSupported = true;
                // FindGroupWithTechno returns null when no group matches. The flag is set around
                // the assignment so that OnCurrentGroupChanged, raised by it, knows why the group
                // moved.
                _groupSelector.Value = FindGroupWithTechno(layoutDefinition.SupportedTechnologies, _groupSelector.AvailableValues);
                _isChangingGroupBecauseLayoutNotSupported = false;
            }
        }

        /// <summary>
        /// Keeps the multiple-group layout in step with a new current group. It leaves the layout
        /// alone if the layout already supports the new technology. Otherwise it tries the layout
        /// remembered for that technology and mode, then the first offered layout that supports it.
        /// If none qualifies, nothing changes.
        /// </summary>
        private void UpdateLayoutOnGroupChanged()
        {
            if (_layoutGroupModeValue != Display.LayoutGroupMode.Multiple)
            {
                return;
            }

            var newTechnology = _groupSelector.Value.GroupTechnology.Value;

            if (!_supportedLayouts.TryGetValue(_layoutIdProperty.Value, out var currentLayout))
            {
                return;
            }

            if (currentLayout.SupportedTechnologies.Contains(newTechnology))
            {
                return;
            }

            // Example: the current layout is MultiAB (UT only) and the new group is PA. The
            // remembered PA multiple layout is used if it is offered; otherwise the scan below may
            // pick MultiAS.
            var layout = _layoutSelectionByTechnology.GetCurrentLayout(newTechnology, _layoutGroupModeValue);
            if (_layoutIdProperty.AvailableValues.Contains(layout) && IsLayoutSupported(layout, newTechnology))
            {
                _layoutIdProperty.Value = layout;
                return;
            }
            foreach (var layoutType in _layoutIdProperty.AvailableValues)
            {
                if (IsLayoutSupported(layoutType, newTechnology))
                {
                    _layoutIdProperty.Value = layoutType;
                    return;
                }
            }
        }
        
        /// <summary>
        /// The mode setter re-applies the layout remembered for the current technology under the
        /// new mode, so switching between single and multiple restores that mode's last choice.
        /// </summary>
        private SimpleChoiceProperty<LayoutGroupMode> InitializeLayoutGroupMode()
        {
            var groupModes = GetAvailableGroupModes();
            return new SimpleChoiceProperty<LayoutGroupMode>(
                () => _layoutGroupModeValue,
                value =>
                {
                    _layoutGroupModeValue = value;
                    SetLayoutByTechnology();
                },
                groupModes,
                () => false,
                default(UnitType),
                default);
        }

        private SimpleChoiceProperty<LayoutScreenMode> InitializeLayoutScreenMode()
        {
            // Only these two screen modes are offered, and setting one only stores it here.
            var screenModes = new[] { Display.LayoutScreenMode.NormalScreen, Display.LayoutScreenMode.FullScreen };
            return new SimpleChoiceProperty<LayoutScreenMode>(
                () => _layoutScreenModeValue,
                value =>
                {
                    _layoutScreenModeValue = value;
                },
                screenModes,
                () => false,
                default(UnitType),
                default);
        }

        /// <summary>
        /// Waits for any running soft process before rebuilding the layout, so the rebuild does not
        /// overlap it.
        /// </summary>
        private void OnLayoutIdValueChanged(object sender, EventArgs e)
        {
            InterruptibleProcess.WaitUntilSoftProcessIsFinished();
            UpdateLayoutSelector();
        }

        internal void AttachToBusiness()
        {
            _groupSelector.PropertyChanged += OnCurrentGroupChanged;
        }

        /// <summary>
        /// Also deactivates the selected layout, if there is one, while the settings are detached.
        /// </summary>
        internal void DetachFromBusiness()
        {
            _groupSelector.PropertyChanged -= OnCurrentGroupChanged;
            Layout.Selected.Value?.Deactivate();
        }

        /// <summary>
        /// The group mode is applied first because it decides which layouts are offered.
        /// LayoutConditionChanged then refreshes the list and moves to the setup's layout, or its
        /// fallback if it is not offered, keeping the current group.
        /// </summary>
        internal void ApplySetup(ModelSetup setup)
        {
            _layoutGroupMode.Value = SetupEnumsConverter.Convert(setup.GeneralDisplay.LayoutGroupMode);
            LayoutConditionChanged(SetupEnumsConverter.Convert(setup.GeneralDisplay.CurrentLayout), false);

            var layoutId = SetupEnumsConverter.Convert(setup.GeneralDisplay.CurrentLayout);
            // When the layout is already current, it is recorded explicitly for the current
            // technology and mode rather than relying on the assignment below.
            if (layoutId == _layoutId)
            {
                _layoutSelectionByTechnology.SetCurrentLayout(layoutId, _groupSelector.Value.GroupTechnology.Value, _layoutGroupModeValue);
            }
            _layoutIdProperty.ChoiceValue.Value = layoutId;
            _layoutScreenMode.Value = SetupEnumsConverter.Convert(setup.GeneralDisplay.LayoutScreenMode);
        }
        
        internal void UpdateLayoutSelector()
        {
            Layout.ChangeLayout(_layoutId);
        }

        /// <summary>
        /// Replays data for the current group at the data cursor, but only when the selected layout
        /// is visible and a group is current.
        /// </summary>
        public void PlaybackDataAfterCurrentGroupChange(IPlaybackCommandManager playbackCommandManager)
        {
            if (!Layout.Selected.Value.IsVisible)
            {
                return;
            }

            if (_groupSelector?.Value == null)
            {
                return;
            }

            playbackCommandManager.PlayAtCurrentDataCursorForOneGroup(_groupSelector.Value.ID);
        }
        
        private void UpdateLayoutList(State state)
        {
            var availableLayouts = GetAvailableLayouts(state);
            // Swapping the list can change the selected value. Tracking is off here so that such a
            // change is not remembered as the user's choice for the technology.
            using (GetDisableUpdateOnLayoutTechnologyScopeWrapper())
            {
                _availableLayouts.Swap(availableLayouts);
            }
        }

        /// <summary>
        /// In single mode, layouts come from the current group alone. In multiple mode they are the
        /// union over all groups, in order of first appearance. With no current group the list is
        /// empty.
        /// </summary>
        private IEnumerable<LayoutType> GetAvailableLayouts(State state)
        {
            var availableLayouts = new List<LayoutType>();

            if (_groupSelector?.Value == null)
            {
                return availableLayouts;
            }

            if (_layoutGroupModeValue == Display.LayoutGroupMode.Multiple)
            {
                foreach (var group in _groupSelector.AvailableValues)
                {
                    FillAvailableLayoutsFromGroup(group, availableLayouts, state);
                }
            }
            else
            {
                FillAvailableLayoutsFromGroup(_groupSelector?.Value, availableLayouts, state);
            }
            return availableLayouts;
        }

        /// <summary>
        /// Appends each table layout that this group qualifies for and that is not already present.
        /// The PA-gate and PA-plus-UT flags look at all groups, not only this one.
        /// </summary>
        private void FillAvailableLayoutsFromGroup(IGroup group, ICollection<LayoutType> availableLayouts, State state)
        {
            // With a TOFD conventional technique, all three gate and group-mix conditions are
            // passed as false whatever the groups hold.
            var isTofdTechnique = group.FormationSettings.Conventional?.Value?.InspectionTechnique.Value == InspectionTechnique.Tofd;
            var isAnyGateEnabledOnAnyPhasedArrayGroup = !isTofdTechnique && IsAnyGateEnabledOnAnyPhasedArrayGroup();
            var atLeastOnePaAndOneUtGroup = !isTofdTechnique && IsAtLeastOnePaAndOneUtGroup();
            var isAnyGateEnabledOnCurrentGroup = !isTofdTechnique && IsAnyGateEnabledOnCurrentGroup(group);
            foreach (var layoutDefinition in _supportedLayouts)
            {
                if (availableLayouts.Contains(layoutDefinition.Value.LayoutType))
                {
                    continue;
                }
                if (layoutDefinition.Value.IsAvailable(
                        group.GroupTechnology.Value,
                        _layoutGroupModeValue,
                        isAnyGateEnabledOnCurrentGroup,
                        isAnyGateEnabledOnAnyPhasedArrayGroup,
                        atLeastOnePaAndOneUtGroup,
                        group.DataSource.Value,
                        state,
                        _inspectionTypeSource.Value))
                {
                    availableLayouts.Add(layoutDefinition.Value.LayoutType);
                }
            }
        }

        /// <summary>
        /// Refreshes the offered list, optionally restores the group that was current before, then
        /// reconciles the layout. An offered layout that differs from the current one is selected.
        /// A defined but unoffered layout is replaced by its fallback. Both return true. It returns
        /// false when there is no group, the layout is already current, or the layout has no
        /// definition.
        /// </summary>
        private bool LayoutConditionChanged(LayoutType layout, bool restoreInitialGroup = false)
        {
            var currentLayout = _layoutIdProperty.Value;
            var currentGroup = _groupSelector.Value;
            if (currentGroup == null)
            {
                return false;
            }

            // While the list refreshes, _willRestoreGroup carries the caller's request.
            // LayoutIdProperty_PropertyChanged therefore does not move the group when the list
            // swap changes the layout value. The flag is cleared afterwards.
            using (new ScopeWrapper(
                       () => _willRestoreGroup = restoreInitialGroup,
                       () => _willRestoreGroup = false))
            {
                UpdateLayoutList(_businessCore.CurrentState);
            }

            if (restoreInitialGroup)
            {
                // Puts back the group captured before the refresh, in case a handler moved it
                // during the swap.
                _groupSelector.Value = currentGroup;
            }

            if (_availableLayouts.Contains(layout) && currentLayout != layout)
            {
                _layoutIdProperty.Value = layout;
                return true;
            }

            if (!_availableLayouts.Contains(layout) && _supportedLayouts.ContainsKey(layout))
            {
                // The fallback is assigned directly, without checking that it is offered itself.
                _layoutIdProperty.Value = _supportedLayouts[layout].FallbackLayout;
                return true;
            }
            return false;
        }

        private static bool IsAnyGateEnabledOnCurrentGroup(IGroup group)
        {
            return GateHelper.IsAnyGateEnabledOnGroup(group);
        }

        /// <summary>
        /// True when any group with PA technology has a gate enabled. It is false with no groups.
        /// </summary>
        private bool IsAnyGateEnabledOnAnyPhasedArrayGroup()
        {
            if (_groupSelector == null)
            {
                return false;
            }

            foreach (var group in _groupSelector.AvailableValues)
            {
                if (group.GroupTechnology.Value == Technology.PhasedArrayUltrasound &&
                    GateHelper.IsAnyGateEnabledOnGroup(group))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True only when the groups include both PA and UT technology. For example, [PA, PA] gives
        /// false and [PA, UT] gives true; groups of other technologies are ignored.
        /// </summary>
        private bool IsAtLeastOnePaAndOneUtGroup()
        {
            if (_groupSelector == null)
            {
                return false;
            }

            var isPaAvailable = false;
            var isUtAvailable = false;

            foreach (var group in _groupSelector.AvailableValues)
            {
                if (group.GroupTechnology.Value == Technology.PhasedArrayUltrasound)
                {
                    isPaAvailable = true;
                }

                if (group.GroupTechnology.Value == Technology.ConventionalUltrasound)
                {
                    isUtAvailable = true;
                }
            }
            return isPaAvailable && isUtAvailable;
        }

        /// <summary>
        /// A layout without a table entry counts as unsupported for every technology.
        /// </summary>
        private bool IsLayoutSupported(LayoutType layoutId, Technology technology)
            => _supportedLayouts.TryGetValue(layoutId, out var definition) &&
               definition.SupportedTechnologies.Contains(technology);

        /// <summary>
        /// Always stores the layout. It is remembered for the current technology and mode only when
        /// tracking is enabled and the layout supports that technology, so an unsupported layout
        /// never becomes a technology's remembered choice.
        /// </summary>
        private void SetLayouId(LayoutType layoutId)
        {
            _layoutId = layoutId;
            if (_updateLayoutByTechnology && IsLayoutSupported(layoutId, _groupSelector.Value.GroupTechnology.Value))
            {
                _layoutSelectionByTechnology.SetCurrentLayout(layoutId, _groupSelector.Value.GroupTechnology.Value, _layoutGroupModeValue);
            }
        }

        /// <summary>
        /// Detaches from the old source before attaching to the new one, so handlers are never
        /// doubled and the previous group stops driving layout checks. The same pattern holds for
        /// the formation settings and the data source below.
        /// </summary>
        private void SetThicknessSource(IChoiceProperty<IThicknessSource> thicknessSource)
        {
            if (_thicknessSource != null)
            {
                _thicknessSource.PropertyChanged -= OnThicknessSourcePropertyChanged;
            }
            _thicknessSource = thicknessSource;
            if (_thicknessSource != null)
            {
                _thicknessSource.PropertyChanged += OnThicknessSourcePropertyChanged;
            }
        }

        private void SetFormationSettings(IInternalFormationSettings formationSettings)
        {
            if (_formationSettings != null)
            {
                _formationSettings.IsGateEnabledChanged -= OnGateEnabledChanged;
                _formationSettings.Type.PropertyChanged -= OnFormationTypeChanged;
            }
            _formationSettings = formationSettings;
            if (_formationSettings != null)
            {
                _formationSettings.IsGateEnabledChanged += OnGateEnabledChanged;
                _formationSettings.Type.PropertyChanged += OnFormationTypeChanged;
            }
        }

        private void SetDataSource(IChoiceProperty<DataSourceType> dataSourceType)
        {
            if (_dataSourceType != null)
            {
                _dataSourceType.PropertyChanged -= OnDataSourceTypePropertyChanged;
            }
            _dataSourceType = dataSourceType;
            if (_dataSourceType != null)
            {
                _dataSourceType.PropertyChanged += OnDataSourceTypePropertyChanged;
            }
        }

        /// <summary>
        /// Each key matches the first constructor argument of its entry. Lookups by layout type in
        /// LayoutConditionChanged, IsLayoutSupported and the group handlers depend on that.
        /// Single-group layouts are listed first, then multiple-group layouts.
        /// </summary>
        private static Dictionary<LayoutType, LayoutDefinition> BuildSupportedLayouts()
        {
            var singlePaTechnologies = new[] { Technology.PhasedArrayUltrasound };
            var singleUtTechnologies = new[] { Technology.ConventionalUltrasound };
            var paAndUtTechnologies = new[] { Technology.PhasedArrayUltrasound, Technology.ConventionalUltrasound };
            var singleTofdTechnologies = new[] { Technology.FullMatrixCaptureUltrasound };
            var utOrPaTechnologies = new[] { Technology.ConventionalUltrasound, Technology.PhasedArrayUltrasound };
            return new Dictionary<LayoutType, LayoutDefinition>
            {
                {
                    LayoutType.A,
                    new LayoutDefinition(
                        LayoutType.A,
                        LayoutType.A,
                        utOrPaTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.B,
                    new LayoutDefinition(
                        LayoutType.B,
                        LayoutType.A,
                        singleUtTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.AB,
                    new LayoutDefinition(
                        LayoutType.AB,
                        LayoutType.A,
                        singleUtTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.C,
                    new LayoutDefinition(
                        LayoutType.C,
                        LayoutType.A,
                        utOrPaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.AC,
                    new LayoutDefinition(
                        LayoutType.AC,
                        LayoutType.A,
                        utOrPaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.ABC,
                    new LayoutDefinition(
                        LayoutType.ABC,
                        LayoutType.A,
                        utOrPaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.S,
                    new LayoutDefinition(
                        LayoutType.S,
                        LayoutType.A,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.AS,
                    new LayoutDefinition(
                        LayoutType.AS,
                        LayoutType.S,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireContextTrackingOnNormal: RequireContextTrackingNormal)
                },
                {
                    LayoutType.ABS,
                    new LayoutDefinition(
                        LayoutType.ABS,
                        LayoutType.S,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireContextTrackingOnNormal: RequireContextTrackingNormal)
                },
                {
                    LayoutType.CSA,
                    new LayoutDefinition(
                        LayoutType.CSA,
                        LayoutType.S,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.ACS,
                    new LayoutDefinition(
                        LayoutType.ACS,
                        LayoutType.S,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.ACC,
                    new LayoutDefinition(
                        LayoutType.ACC,
                        LayoutType.A,
                        singleUtTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup)
                },
                {
                    LayoutType.ABCS,
                    new LayoutDefinition(
                        LayoutType.ABCS,
                        LayoutType.S,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAGateOnCurrentGroup: RequiresAGateOnCurrentGroup,
                        requireContextTrackingOnNormal: RequireContextTrackingNormal)
                },
                {
                    LayoutType.TFMEnd,
                    new LayoutDefinition(
                        LayoutType.TFMEnd,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.TFMSide,
                    new LayoutDefinition(
                        LayoutType.TFMSide,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.TFMTop,
                    new LayoutDefinition(
                        LayoutType.TFMTop,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAnalysisStateWhenRaster: RequiresAnalysisStateWhenRaster)
                },
                {
                    LayoutType.TFMAEnd,
                    new LayoutDefinition(
                        LayoutType.TFMAEnd,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.TFMSideEnd,
                    new LayoutDefinition(
                        LayoutType.TFMSideEnd,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.TFMTopSideEnd,
                    new LayoutDefinition(
                        LayoutType.TFMTopSideEnd,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single)
                },
                {
                    LayoutType.TFMTopEnd,
                    new LayoutDefinition(
                        LayoutType.TFMTopEnd,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAnalysisStateWhenRaster: RequiresAnalysisStateWhenRaster)
                },
                {
                    LayoutType.TFMTopEndA,
                    new LayoutDefinition(
                        LayoutType.TFMTopEndA,
                        LayoutType.TFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Single,
                        requireAnalysisStateWhenRaster: RequiresAnalysisStateWhenRaster)
                },
                {
                    LayoutType.MultiAS,
                    new LayoutDefinition(
                        LayoutType.MultiAS,
                        LayoutType.A,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Multiple)
                },
                {
                    LayoutType.MultiAB,
                    new LayoutDefinition(
                        LayoutType.MultiAB,
                        LayoutType.A,
                        singleUtTechnologies,
                        Display.LayoutGroupMode.Multiple)
                },
                {
                    LayoutType.MultiABPA,
                    new LayoutDefinition(
                        LayoutType.MultiABPA,
                        LayoutType.A,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireContextTrackingOnNormal: RequireContextTrackingNormal)
                },
                {
                    LayoutType.MultiABC,
                    new LayoutDefinition(
                        LayoutType.MultiABC,
                        LayoutType.A,
                        paAndUtTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireAGateOnAnyPhasedArrayGroup: RequiresAGateOnAPaGroup,
                        requireAtLeastOnePaAndUtGroup: RequiresAtLeastOnePaAndOneUtGroup)
                },
                {
                    LayoutType.MultiABS,
                    new LayoutDefinition(
                        LayoutType.MultiABS,
                        LayoutType.A,
                        paAndUtTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireAtLeastOnePaAndUtGroup: RequiresAtLeastOnePaAndOneUtGroup)
                },
                {
                    LayoutType.MultiABSPA,
                    new LayoutDefinition(
                        LayoutType.MultiABSPA,
                        LayoutType.A,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireContextTrackingOnNormal: RequireContextTrackingNormal)
                },
                {
                    LayoutType.MultiAC,
                    new LayoutDefinition(
                        LayoutType.MultiAC,
                        LayoutType.A,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireAGateOnAnyPhasedArrayGroup: RequiresAGateOnAPaGroup)
                },
                {
                    LayoutType.MultiACS,
                    new LayoutDefinition(
                        LayoutType.MultiACS,
                        LayoutType.MultiAS,
                        singlePaTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireAGateOnAnyPhasedArrayGroup: RequiresAGateOnAPaGroup)
                },
                {
                    LayoutType.MultiTFMEnd,
                    new LayoutDefinition(
                        LayoutType.MultiTFMEnd,
                        LayoutType.MultiTFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Multiple)
                },
                {
                    LayoutType.MultiTFMSideEnd,
                    new LayoutDefinition(
                        LayoutType.MultiTFMSideEnd,
                        LayoutType.MultiTFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Multiple)
                },
                {
                    LayoutType.MultiTFMTopEnd,
                    new LayoutDefinition(
                        LayoutType.MultiTFMTopEnd,
                        LayoutType.MultiTFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Multiple)
                },
                {
                    LayoutType.MultiTFMTopEndA,
                    new LayoutDefinition(
                        LayoutType.MultiTFMTopEndA,
                        LayoutType.MultiTFMEnd,
                        singleTofdTechnologies,
                        Display.LayoutGroupMode.Multiple,
                        requireAnalysisStateWhenRaster: RequiresAnalysisStateWhenRaster)
                }
            };
        }

        /// <summary>
        /// A changed inspection type can change which layouts qualify. The current layout is
        /// re-checked without touching the per-technology memory.
        /// </summary>
        private void OnInspectionTypeSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_inspectionTypeSource.Value))
            {
                return;
            }

            using (GetDisableUpdateOnLayoutTechnologyScopeWrapper())
            {
                LayoutConditionChanged(_layoutId);
            }
        }

        /// <summary>
        /// A changed thickness source re-checks the current layout in the same way, with tracking
        /// disabled.
        /// </summary>
        private void OnThicknessSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_thicknessSource.Value))
            {
                return;
            }

            using (GetDisableUpdateOnLayoutTechnologyScopeWrapper())
            {
                LayoutConditionChanged(_layoutId);
            }
        }

        private void OnDataSourceTypePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_dataSourceType.Value))
            {
                return;
            }

            using (GetDisableUpdateOnLayoutTechnologyScopeWrapper())
            {
                // If the layout stayed the same in multiple mode, the selector still checks
                // whether the number of B-scans changed with the data source.
                var layoutChanged = LayoutConditionChanged(_layoutId);
                if (!layoutChanged
                    && _layoutGroupModeValue == Display.LayoutGroupMode.Multiple)
                {
                    Layout.UpdateLayoutIfBscansCountChanged();
                }
            }
        }

        /// <summary>
        /// A formation of another technology (PA to TFM and back) keeps the group in place and
        /// changes its technology: once the formation has changed, it is handled as a new group.
        /// </summary>
        private void OnFormationTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // _groupTechnology was captured by the last SetCurrentGroup. The forwarded event args
            // pass through OnCurrentGroupChanged's property-name filter, so the switch is handled
            // only when the formation event reports the "Value" property.
            if (_groupSelector.Value?.GroupTechnology.Value != _groupTechnology)
            {
                OnCurrentGroupChanged(sender, e);
            }
        }

        /// <summary>
        /// A gate toggle can change how many C-scans a multiple-group layout shows, so the selector
        /// re-checks that count. In single mode nothing happens here.
        /// </summary>
        private void OnGateEnabledChanged()
        {
            UpdateLayoutIfCscansCountChanged();
        }

        private void UpdateLayoutIfCscansCountChanged()
        {
            if (_layoutGroupModeValue == Display.LayoutGroupMode.Multiple)
            {
                Layout.UpdateLayoutIfCscansCountChanged();
            }
        }

        private void OnCurrentGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_groupSelector.Value))
            {
                return;
            }

            // Group changes are handled in setup, in acquisition and in analysis, but not while a data
            // file loads: the layout is shown, and the file played, after the load. In calibration the
            // layout and subscriptions stay as they were.
            if (_businessCore.CurrentState != State.Acquisition &&
                _businessCore.CurrentState != State.Setup &&
                (_businessCore.CurrentState != State.Analysis || _businessCore.ApplicationSequencesHelper.LoadingDataFile))
            {
                return;
            }
            // The new group's sources are attached and its technology is recorded before any
            // layout decision, because the handlers and OnFormationTypeChanged rely on them.
            SetCurrentGroup();
            // In multiple mode this may drop to single mode when no layout qualifies for the new
            // group, and otherwise may pick a layout the new group supports.
            UpdateLayoutGroupMode();
            // Short-circuit order matters. SetLayoutByTechnology runs only when the group did not
            // change because of an unsupported layout, and only when in single-group mode or when
            // the current layout cannot show the new group's technology. When it does not switch
            // layout and the shown layout is active and visible, the group is swapped in place.
            // Otherwise the layout is rebuilt. A multi-group layout kept that is no longer offered
            // (its group removed) falls back first.
            var updated = !_isChangingGroupBecauseLayoutNotSupported &&
                          ((_layoutGroupModeValue != Display.LayoutGroupMode.Multiple ||
                           !IsLayoutSupported(_layoutId, _groupSelector.Value.GroupTechnology.Value))
                          &&
                          SetLayoutByTechnology()
                          || _layoutGroupModeValue == Display.LayoutGroupMode.Multiple && FallBackToValidLayoutIfNecessary(_layoutId));
            var layout = Layout.Selected.Value;
            if (!updated && layout.IsActivated && layout.IsVisible)
            {
                Layout.ChangeCurrentGroup();
            }
            else
            {
                UpdateLayoutSelector();
            }
        }

        /// <summary>
        /// If no table layout is available for the current group in multiple mode, the mode becomes
        /// single. That setter re-applies the layout remembered for single mode, and
        /// UpdateLayoutOnGroupChanged then returns early because the mode is no longer multiple.
        /// </summary>
        private void UpdateLayoutGroupMode()
        {
            if (_layoutGroupModeValue == Display.LayoutGroupMode.Multiple)
            {
                var isAnyGateEnabledOnAnyPhasedArrayGroup = IsAnyGateEnabledOnAnyPhasedArrayGroup();
                if (!_supportedLayouts.Any(x => x.Value.IsAvailable(
                    _groupSelector.Value.GroupTechnology.Value,
                    _layoutGroupModeValue,
                    IsAnyGateEnabledOnCurrentGroup(_groupSelector.Value),
                    isAnyGateEnabledOnAnyPhasedArrayGroup,
                    IsAtLeastOnePaAndOneUtGroup(),
                    _groupSelector.Value.DataSource.Value,
                    _businessCore.CurrentState,
                    _inspectionTypeSource.Value)))
                {
                    LayoutGroupMode.Value = Display.LayoutGroupMode.Single;
                }
                UpdateLayoutOnGroupChanged();
            }
        }

        /// <summary>
        /// Returns false with no current group. Otherwise it moves to the layout remembered for the
        /// group's technology and mode, or to that layout's fallback, keeping the current group,
        /// and reports whether the layout changed.
        /// </summary>
        private bool SetLayoutByTechnology()
        {
            if (_groupSelector?.Value == null)
            {
                return false;
            }

            var currentLayoutByTechnology = _layoutSelectionByTechnology.GetCurrentLayout(_groupSelector.Value.GroupTechnology.Value, _layoutGroupModeValue);
            return FallBackToValidLayoutIfNecessary(currentLayoutByTechnology);
        }

        /// <summary>
        /// Reconciles the given layout with tracking disabled and with group restoration on, so the
        /// group chosen before the refresh stays current.
        /// </summary>
        private bool FallBackToValidLayoutIfNecessary(LayoutType currentLayoutByTechnology)
        {
            using (GetDisableUpdateOnLayoutTechnologyScopeWrapper())
            {
                return LayoutConditionChanged(currentLayoutByTechnology, true);
            }
        }

        /// <summary>
        /// The available modes are either [Single] or [Single, Multiple], so comparing counts is
        /// enough. For example, going from two groups to one gives one mode against two: the list
        /// shrinks and multiple mode, no longer present, becomes Single.
        /// </summary>
        private void OnGroupQuantityChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var groupModes = GetAvailableGroupModes();
            if (groupModes.Length != _layoutGroupMode.AvailableValues.Count)
            {
                _layoutGroupMode.ChangeAvailableValues(groupModes);
                if (!groupModes.Contains(_layoutGroupModeValue))
                {
                    _layoutGroupMode.Value = groupModes[0];
                }
            }

            // The layouts offered depend on the groups (multi-group layouts on their technologies):
            // a layout no longer offered falls back.
            FallBackToValidLayoutIfNecessary(_layoutId);
        }

        /// <summary>
        /// Single is always first, which makes groupModes[0] in OnGroupQuantityChanged the single
        /// mode.
        /// </summary>
        private LayoutGroupMode[] GetAvailableGroupModes()
        {
            if (_groupSelector.AvailableValues.Count <= 1)
            {
                return new[] { Display.LayoutGroupMode.Single };
            }

            return new[] { Display.LayoutGroupMode.Single, Display.LayoutGroupMode.Multiple };
        }

        /// <summary>
        /// Restores the value seen when the scope was created rather than true. In nested scopes
        /// the inner exit leaves tracking off, and only the outermost exit turns it back on.
        /// </summary>
        private IDisposable GetDisableUpdateOnLayoutTechnologyScopeWrapper()
        {
            var backupValue = _updateLayoutByTechnology;
            return new ScopeWrapper(
                () => _updateLayoutByTechnology = false,
                () => _updateLayoutByTechnology = backupValue);
        }

        /// <summary>
        /// Returns the first group, in the given order, whose technology is in the list, or null
        /// when none matches or the sequence is empty.
        /// </summary>
        private static IGroup FindGroupWithTechno(IReadOnlyList<Technology> supportedTechnos, IEnumerable<IGroup> groups)
        {
            foreach (var group in groups)
            {
                var currentTechnology = group.GroupTechnology.Value;
                if (supportedTechnos.Contains(currentTechnology))
                {
                    return group;
                }
            }
            return null;
        }
    }
}
