/*
 * Exposes the merged B-scan window of the currently selected group as bindable properties:
 * availability, the enabled flag, and the first and last context shown in degree or VPA units. It
 * follows a group selector and looks up the business group with the same ID. It attaches only to
 * phased-array conventional groups that are not TOFD; otherwise it detaches, and the properties
 * fall back to false, index 0 and no unit. The properties read and write through lambdas over the
 * current window, so switching groups only needs change notifications and new unit parameters.
 * Edits to the range are forwarded to the window and reported to the playback command manager with
 * the group ID.
 */
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Inspection;
using Minoza.Model.Playback;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore
{
    internal sealed class MergedBScanWindowEditor : IMergedBScanWindowEditor
    {
        private const int FirstAvailableContextIndex = 0;
        private readonly IReadOnlyList<IContextGroup> _businessGroups;
        private readonly IPlaybackCommandManager _playbackCommandManager;
        private readonly PropertyChangeActionTrigger _currentGroupChangeObserver;

        private readonly SimpleValueProperty<bool> _isAvailable;
        private readonly SimpleValueProperty<bool> _isEnabled;
        private readonly SimpleNumericProperty<double> _firstContext;
        private readonly SimpleNumericProperty<double> _lastContext;

        private IInternalPhasedArrayConventionalContextGroup _currentGroup;
        private IEditableMergedBScanWindow _mergedBScanWindowForCurrentGroup;

        #region Public Properties

        public IValueProperty<bool> IsAvailable => _isAvailable;

        public IValueProperty<bool> IsEnabled => _isEnabled;

        public bool IsIndicatorVisible => _mergedBScanWindowForCurrentGroup?.IsIndicatorVisible ?? false;

        public INumericProperty<double> FirstContext => _firstContext;

        public INumericProperty<double> LastContext => _lastContext;

        /// <summary>
        /// Upper bound for the context properties; a group with 64 contexts gives 63, and with no
        /// group attached both bounds are 0.
        /// </summary>
        private int LastAvailableContextIndex => _currentGroup != null ? _currentGroup.ContextsCount - 1 : FirstAvailableContextIndex;

        #endregion Public Properties

        public MergedBScanWindowEditor(IReadOnlyValueProperty<IGroup> groupSelector, IReadOnlyList<IContextGroup> businessGroups, IPlaybackCommandManager playbackCommandManager)
        {
            if(groupSelector == null)
            {
                throw new ArgumentNullException(nameof(groupSelector));
            }

            _businessGroups = businessGroups ?? throw new ArgumentNullException(nameof(businessGroups));
            _playbackCommandManager = playbackCommandManager ?? throw new ArgumentNullException(nameof(playbackCommandManager));

            // The properties must exist before UpdateCurrentGroup, which updates and notifies
            // them; _currentGroup is still null here, so they start with unitless parameters until
            // the first attach replaces them.
            _isEnabled = InitializeIsEnabledProperty();
            _firstContext = InitializeFirstContextProperty();
            _lastContext = InitializeLastContextProperty();
            _isAvailable = InitializeIsAvailableProperty();

            UpdateCurrentGroup(groupSelector.Value);

            // Created after the initial attach, so later selector changes go through the same
            // UpdateCurrentGroup path.
            _currentGroupChangeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(groupSelector, UpdateCurrentGroup);
        }

        public void Dispose()
        {
            // Unsubscribes from the window's events before the selector observer is released.
            DetachFromCurrentGroup();
            _currentGroupChangeObserver.Dispose();
        }

        #region Private Methods (ActionTrigger)

        private void UpdateCurrentGroup(IGroup currentGroup)
        {
            if(TryGetAttachableBusinessGroup(currentGroup, out var attachableBusinessGroup))
            {
                AttachToCurrentGroup(attachableBusinessGroup);
            }
            else
            {
                DetachFromCurrentGroup();
            }
        }

        private bool TryGetAttachableBusinessGroup(IGroup modelGroup, out IInternalPhasedArrayConventionalContextGroup attachableBusinessGroup)
        {
            // A group missing from _businessGroups, of another type or flagged TOFD is not
            // attachable, and the editor detaches instead.
            var businessGroup = _businessGroups.FirstOrDefault(g => g.ID == modelGroup.ID) as IInternalPhasedArrayConventionalContextGroup;
            if(businessGroup != null && !businessGroup.IsTofd)
            {
                attachableBusinessGroup = businessGroup;
                return true;
            }

            attachableBusinessGroup = null;
            return false;
        }

        #endregion Private Methods (ActionTrigger)

        private void AttachToCurrentGroup(IInternalPhasedArrayConventionalContextGroup businessPhasedArrayGroup)
        {
            // Unsubscribing from the previous window keeps its events from reaching the editor
            // once another group is selected.
            if(_mergedBScanWindowForCurrentGroup != null)
            {
                _mergedBScanWindowForCurrentGroup.IsEnabledChanged -= OnIsEnabledChanged;
                _mergedBScanWindowForCurrentGroup.IsAvailableChanged -= OnIsAvailableChanged;
            }

            _currentGroup = businessPhasedArrayGroup;
            _mergedBScanWindowForCurrentGroup = businessPhasedArrayGroup.EditableMergedBScanWindow;

            // Unit parameters depend on the new group's formation type, so they are rebuilt on
            // every attach.
            var unitParameters = CreateUnitParametersForCurrentGroup();
            _firstContext.UpdateUnitParameters(unitParameters);
            _lastContext.UpdateUnitParameters(unitParameters);

            // Bindings re-read values and read-only state now that the accessors point at the new
            // window.
            _isEnabled.NotifyAllPropertyChanged();
            _isAvailable.NotifyAllPropertyChanged();
            _firstContext.NotifyIsReadonlyPropertyChanged();
            _lastContext.NotifyIsReadonlyPropertyChanged();

            _mergedBScanWindowForCurrentGroup.IsEnabledChanged += OnIsEnabledChanged;
            _mergedBScanWindowForCurrentGroup.IsAvailableChanged += OnIsAvailableChanged;
        }

        private void DetachFromCurrentGroup()
        {
            if(_mergedBScanWindowForCurrentGroup != null)
            {
                _mergedBScanWindowForCurrentGroup.IsEnabledChanged -= OnIsEnabledChanged;
                _mergedBScanWindowForCurrentGroup.IsAvailableChanged -= OnIsAvailableChanged;
            }

            // With both fields null, the property lambdas return false or index 0, and the enabled
            // and context properties report read-only.
            _currentGroup = null;
            _mergedBScanWindowForCurrentGroup = null;

            _isAvailable.NotifyAllPropertyChanged();
            _isEnabled.NotifyAllPropertyChanged();

            var unitParameters = CreateEmptytUnitParameters();
            _firstContext.UpdateUnitParameters(unitParameters);
            _lastContext.UpdateUnitParameters(unitParameters);
        }

        #region Private Methods (Listeners)

        /// <summary>
        /// The context properties are read-only unless the window is enabled, so their read-only
        /// state changes along with it.
        /// </summary>
        private void OnIsEnabledChanged(bool isEnabled)
        {
            _isEnabled.NotifyValuePropertyChanged();
            _firstContext.NotifyIsReadonlyPropertyChanged();
            _lastContext.NotifyIsReadonlyPropertyChanged();
        }

        private void OnIsAvailableChanged(bool isAvailable)
        {
            _isAvailable.NotifyValuePropertyChanged();
        }

        #endregion Private Methods (Listeners)

        #region Private Methods (InitializeProperties)

        /// <summary>
        /// Read-only exactly when no window is attached, which is also when the setter has no
        /// window to write to.
        /// </summary>
        private SimpleValueProperty<bool> InitializeIsEnabledProperty()
        {
            return new SimpleValueProperty<bool>(
                () => _mergedBScanWindowForCurrentGroup?.IsEnabled ?? false,
                isEnabled => _mergedBScanWindowForCurrentGroup.IsEnabled = isEnabled,
                isReadonly: () => _mergedBScanWindowForCurrentGroup == null);
        }

        /// <summary>
        /// Ranges from 0 to LastAvailableContextIndex and is editable only while the attached
        /// window is enabled; with no window the value reads as 0.
        /// </summary>
        private SimpleNumericProperty<double> InitializeFirstContextProperty()
        {
            var unitParameters = CreateUnitParametersForCurrentGroup();

            return new SimpleNumericProperty<double>(
                () => _mergedBScanWindowForCurrentGroup?.FirstContextId ?? FirstAvailableContextIndex,
                SetFirstContextIndex,
                () => 0,
                () => LastAvailableContextIndex,
                () => _mergedBScanWindowForCurrentGroup?.IsEnabled != true,
                unitParameters);
        }

        private SimpleNumericProperty<double> InitializeLastContextProperty()
        {
            var unitParameters = CreateUnitParametersForCurrentGroup();

            return new SimpleNumericProperty<double>(
                () => _mergedBScanWindowForCurrentGroup?.LastContextId ?? FirstAvailableContextIndex,
                SetLastContextIndex,
                () => 0,
                () => LastAvailableContextIndex,
                () => _mergedBScanWindowForCurrentGroup?.IsEnabled != true,
                unitParameters);
        }

        /// <summary>
        /// Always read-only with no setter, because the window derives availability from the
        /// inspection and formation types.
        /// </summary>
        private SimpleValueProperty<bool> InitializeIsAvailableProperty()
        {
            Func<bool> valueAccessor = () => _mergedBScanWindowForCurrentGroup?.IsAvailable ?? false;
            Func<bool> isReadonlyAccessor = () => true;
            return new SimpleValueProperty<bool>(valueAccessor, null, isReadonlyAccessor);
        }

        #endregion Private Methods (InitializeProperties)

        /// <summary>
        /// Compound and total-focusing-method groups get VPA units converted to context indices;
        /// linear and sectorial groups get degrees converted through the group's context
        /// collection; any other formation type, or no group, gives UnitType.None.
        /// </summary>
        private UnitParameters<double> CreateUnitParametersForCurrentGroup()
        {
            FormationType? formationType = _currentGroup?.FormationType;
            if(formationType != null)
            {
                switch(formationType)
                {
                    case FormationType.Compound:
                    case FormationType.TotalFocusingMethod:
                        return DefaultUnitParameters.GetStandardVpaParameters(new VpaToContextIndexConverter());
                    case FormationType.Linear:
                    case FormationType.Sectorial:
                        var converter = new ContextAngleToIndexConverter(_currentGroup.ContextCollection);
                        return DefaultUnitParameters.GetStandardDegreeParameters(converter: converter);
                }
            }

            return CreateEmptytUnitParameters();
        }

        private static UnitParameters<double> CreateEmptytUnitParameters()
        {
            return new UnitParameters<double>(UnitType.None);
        }

        #region Private Methods (Accessors)

        /// <summary>
        /// The double is truncated to an int before comparing and writing. The window may clip the
        /// value and move the last context so it stays at or above the first, so the last-context
        /// property is refreshed too.
        /// </summary>
        private void SetFirstContextIndex(double contextIndex)
        {
            if(_mergedBScanWindowForCurrentGroup.FirstContextId == (int)contextIndex)
            {
                return;
            }

            _mergedBScanWindowForCurrentGroup.FirstContextId = (int)contextIndex;
            _lastContext.NotifyValuePropertyChanged();

            _playbackCommandManager.OnMergedBscanParametersChanged((int)_currentGroup.ID);
        }

        /// <summary>
        /// Mirror of SetFirstContextIndex: the window may pull the first context down, so the
        /// first-context property is refreshed.
        /// </summary>
        private void SetLastContextIndex(double contextIndex)
        {
            if(_mergedBScanWindowForCurrentGroup.LastContextId == (int)contextIndex)
            {
                return;
            }

            _mergedBScanWindowForCurrentGroup.LastContextId = (int)contextIndex;
            _firstContext.NotifyValuePropertyChanged();

            _playbackCommandManager.OnMergedBscanParametersChanged((int)_currentGroup.ID);
        }

        #endregion Private Methods (Accessors)
    }
}
