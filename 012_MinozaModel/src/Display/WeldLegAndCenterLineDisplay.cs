/*
 * Works out four boolean display properties (weld, legs, multiple legs, center line) from stored
 * user flags and from the current group's formation type, the specimen's part type, its weld and
 * its custom weld overlay. Each property reads its value through a getter, so events only have to
 * raise value and read-only notifications, and the view then re-reads. Changes arrive from the
 * group selection, from value-change triggers on the formation type and the part type, from the
 * weld geometry's left-side segments, from the overlay's validity and, for pipes and curved plates
 * only, from the pipe scan orientation. When the group changes, the cached types are read again
 * and both triggers are rebuilt, so the formation trigger watches the new group. Dispose releases
 * the triggers and every subscription.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using BaseUtil.Net;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Display
{
    /// <summary>
    /// This class contains some of the displaying property that depend on the group or is needed by the view only
    /// </summary>
    internal sealed class WeldLegAndCenterLineDisplay : IDisposable
    {
        private readonly SimpleValueProperty<bool> _showLegs;
        private readonly SimpleValueProperty<bool> _showWeld;
        private readonly SimpleValueProperty<bool> _showMultipleLegs;
        private readonly IInternalGroups _internalGroupSelection;
        private readonly ISpecimen _specimen;
        private readonly SimpleValueProperty<bool> _showCenterLine;

        /// <summary>
        /// Each trigger is replaced whenever the current group changes, and the old one is disposed
        /// first so that only one callback stays attached.
        /// </summary>
        private PropertyChangeActionTrigger _formationTypeActionTrigger;
        private PropertyChangeActionTrigger _partTypeActionTrigger;

        public IValueProperty<bool> ShowWeld => _showWeld;

        public IValueProperty<bool> ShowLegs => _showLegs;

        public IValueProperty<bool> ShowMultipleLegs => _showMultipleLegs;

        public IValueProperty<bool> ShowCenterLine => _showCenterLine;

        /// <summary>
        /// Guards the pipe scan-orientation subscription so that it is never added twice or removed
        /// when absent.
        /// </summary>
        private bool _isRegisteredToScanOrientationChanged;

        /// <summary>
        /// The user's own choices, saved to and restored from the setup. The shown weld and leg
        /// values also need the matching "allowed" check to pass.
        /// </summary>
        private bool _isWeldVisible = true;
        private bool _isLegVisible;
        private bool _showMultipleLegsValue = true;

        private IInternalGroup _currentGroup;
        /// <summary>
        /// Cached copies that the trigger callbacks compare against, so a notification with an
        /// unchanged value does nothing.
        /// </summary>
        private FormationType _currentFormationType;
        private PartType _currentSpecimenPartType;

        public WeldLegAndCenterLineDisplay(ISpecimen specimen,
                                           IInternalGroups groupCollection)
        {
            specimen.ThrowIfNull(nameof(specimen));
            groupCollection.ThrowIfNull(nameof(groupCollection));

            _specimen                  = specimen;
            _internalGroupSelection    = groupCollection;
            // The caches are filled before the properties are created and before
            // UpdateReadOnlyStatus, so the first reads already see the current group and part
            // type.
            _currentGroup              = _internalGroupSelection.GetCurrentGroup();
            _currentFormationType      = _currentGroup.InternalFormationSettings.Type.Value;
            _currentSpecimenPartType   = _specimen.PartType.Value;

            _showWeld                  = CreateShowWeldProperty();
            _showLegs                  = CreateShowLegsProperty();
            _showCenterLine            = CreateShowCenterLine();
            _showMultipleLegs          = CreateShowMultipleLegs();

            // The subscription to the pipe scan orientation is made only when the part type is
            // Pipe or CurvedPlate.
            UpdateScanOrientationChangedRegistration();
            UpdateReadOnlyStatus();

            // The triggers are created after the caches are set, so their callbacks compare
            // incoming values against the state at construction time.
            CreateFormationTypeActionTrigger();
            CreatePartTypeActionTrigger();

            // A change of the current group re-points every group-dependent part (see
            // OnCurrentGroupChanged).
            _internalGroupSelection.CurrentSelection.PropertyChanged += OnCurrentGroupChanged;
            _specimen.WeldGeometry.LeftSideSegments.CollectionChanged += OnWeldGeometryLeftSideSegmentsCollectionChanged;
            _specimen.CustomWeldOverlay.IsValid.PropertyChanged += OnCustomWeldOverlayIsValidChanged;
        }

        private SimpleValueProperty<bool> CreateShowWeldProperty()
        {
            // The shown value is the user flag AND the allowed check. With CouplingCheck on a
            // Plate, for example, weld display is not allowed, so the value is false whatever the
            // flag says, and the read-only predicate (the negated allowed check) is true.
            bool ShowWeldValue() => _isWeldVisible && AreWeldAllowedToBeVisible();

            void SetIsVisible(bool visibility)
            {
                _isWeldVisible = visibility;
                // Setting the weld flag raises a change on the center-line property.
                _showCenterLine.NotifyValuePropertyChanged();
            }

            return new SimpleValueProperty<bool>(ShowWeldValue, SetIsVisible, () => !AreWeldAllowedToBeVisible());
        }

        private SimpleValueProperty<bool> CreateShowLegsProperty()
        {
            // Legs follow the same pattern as the weld: flag AND allowed, read-only exactly when
            // not allowed. The setter only stores the flag and raises nothing itself.
            bool ShowLegsValue() => _isLegVisible && AreLegAllowedToBeVisible();
            void SetIsVisible(bool visibility) => _isLegVisible = visibility;
            return new SimpleValueProperty<bool>(ShowLegsValue, SetIsVisible, () => !AreLegAllowedToBeVisible());
        }

        private SimpleValueProperty<bool> CreateShowCenterLine()
        {
            // The center line has no user flag. It is shown exactly when legs are allowed, and its
            // read-only predicate always returns true.
            bool ShowCenterLineValue() => AreLegAllowedToBeVisible();
            return new SimpleValueProperty<bool>(ShowCenterLineValue, null, () => true);
        }

        private SimpleValueProperty<bool> CreateShowMultipleLegs()
        {
            // The multiple-legs flag is returned as is, with no allowed check, and its read-only
            // predicate always returns false.
            bool IsMultipleLegsVisible() => _showMultipleLegsValue;
            void SetIsMultipleLegsVisible(bool value) => _showMultipleLegsValue = value;

            return new SimpleValueProperty<bool>(IsMultipleLegsVisible, SetIsMultipleLegsVisible, () => false);
        }

        private void OnCustomWeldOverlayIsValidChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change in overlay validity can change whether the weld is allowed and can
            // overwrite the weld flag through UpdateShowWeld.
            UpdateReadOnlyStatus();
            UpdateShowWeld();
        }

        private void OnWeldGeometryLeftSideSegmentsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Adding or removing weld geometry segments is handled the same way as an overlay
            // validity change.
            UpdateReadOnlyStatus();
            UpdateShowWeld();
        }

        public void Dispose()
        {
            // The triggers can be null-checked here, although the constructor always creates both.
            _partTypeActionTrigger?.Dispose();
            _formationTypeActionTrigger?.Dispose();

            _internalGroupSelection.CurrentSelection.PropertyChanged -= OnCurrentGroupChanged;
            _specimen.WeldGeometry.LeftSideSegments.CollectionChanged -= OnWeldGeometryLeftSideSegmentsCollectionChanged;
            _specimen.CustomWeldOverlay.IsValid.PropertyChanged -= OnCustomWeldOverlayIsValidChanged;

            // Removes the scan-orientation handler only if it was registered.
            UnregisterToScanOrientationChangedOnPipe();
        }

        public void ApplySetup(GeneralDisplaySetup generalDisplaySetup)
        {
            // The stored flags are overwritten directly, with no allowed check. The getters still
            // hide a weld or legs that are not allowed.
            _isLegVisible = generalDisplaySetup.ShowLegs;
            _isWeldVisible = generalDisplaySetup.ShowWeld;
            _showMultipleLegsValue = generalDisplaySetup.ShowMultipleLegs;

            // Notify manually if needed
            _showWeld.NotifyValuePropertyChanged();
            _showCenterLine.NotifyValuePropertyChanged();
            _showMultipleLegs.NotifyValuePropertyChanged();

            // The read-only state of legs is refreshed together with their value.
            _showLegs.NotifyIsReadonlyPropertyChanged(); // value will changed implicly
            _showLegs.NotifyValuePropertyChanged();
        }

        public void ExtractSetup(GeneralDisplaySetup generalDisplaySetup)
        {
            // The stored flags are saved, not the shown values. A weld hidden only because it is
            // not allowed keeps the user's choice in the setup.
            generalDisplaySetup.ShowLegs = _isLegVisible;
            generalDisplaySetup.ShowWeld = _isWeldVisible;
            generalDisplaySetup.ShowMultipleLegs = _showMultipleLegsValue;
        }

        private void UpdateReadOnlyStatus()
        {
            _showLegs.NotifyIsReadonlyPropertyChanged();
            _showWeld.NotifyIsReadonlyPropertyChanged();
        }

        private void CreateFormationTypeActionTrigger()
        {
            _formationTypeActionTrigger?.Dispose();

            // Watches the formation type of the group that is current at the time of the call, so
            // it has to be rebuilt when the group changes.
            _formationTypeActionTrigger =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger<FormationType>(_currentGroup.InternalFormationSettings.Type, OnFormationChanged);
        }

        private void CreatePartTypeActionTrigger()
        {
            _partTypeActionTrigger?.Dispose();

            _partTypeActionTrigger =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger<PartType>(_specimen.PartType, OnPartTypeChanged);
        }

        private void RaiseWeldAndLegsPropertyChanged()
        {
            _showLegs.NotifyValuePropertyChanged();
            _showWeld.NotifyValuePropertyChanged();
            _showCenterLine.NotifyValuePropertyChanged();
        }

        private void OnPartTypeChanged(PartType partType)
        {
            // The trigger can report a value equal to the cache; in that case nothing is done.
            if (_currentSpecimenPartType == partType)
            {
                return;
            }

            _currentSpecimenPartType = partType;
            // The part type decides whether the scan orientation has to be watched, so the
            // registration is reviewed before the notifications go out.
            UpdateScanOrientationChangedRegistration();
            UpdateReadOnlyStatus();
            RaiseWeldAndLegsPropertyChanged();
        }

        private void OnFormationChanged(FormationType type)
        {
            if (_currentFormationType == type)
            {
                return; // Same formation type, nothing to do.
            }

            _currentFormationType = type;

            // The formation type changes both whether legs and weld are allowed and their
            // read-only state, so both kinds of notification are raised.
            UpdateReadOnlyStatus();
            RaiseWeldAndLegsPropertyChanged();
        }

        private void OnCurrentGroupChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the selection's Value means a different current group.
            if (e.PropertyName != nameof(IValueProperty<char>.Value))
            {
                return;
            }

            // The caches are re-read from the new group and specimen without comparing them,
            // because the old trigger was watching a different group.
            _currentGroup               = _internalGroupSelection.GetCurrentGroup();
            _currentFormationType       = _currentGroup.InternalFormationSettings.Type.Value;
            _currentSpecimenPartType    = _specimen.PartType.Value;

            UpdateScanOrientationChangedRegistration();

            // Both triggers are rebuilt. Each disposes its predecessor first, so the old group's
            // formation type stops calling OnFormationChanged.
            CreateFormationTypeActionTrigger();
            CreatePartTypeActionTrigger();

            UpdateReadOnlyStatus();
            RaiseWeldAndLegsPropertyChanged();
        }

        private void UpdateShowWeld()
        {
            // The weld flag is forced to "overlay valid or specimen has a weld", and it changes
            // only when it differs from the stored flag.
            var showState = _specimen.CustomWeldOverlay.IsValid.Value || _specimen.HasWeld;

            if (_isWeldVisible == showState)
            {
                return;
            }

            _isWeldVisible = showState;

            // Multiple legs are synced to HasWeld only on this path. For example, a valid overlay
            // on a specimen without a weld sets the weld flag to true and multiple legs to false.
            if (_showMultipleLegsValue != _specimen.HasWeld)
            {
                _showMultipleLegsValue = _specimen.HasWeld;
                _showMultipleLegs.NotifyValuePropertyChanged();
            }

            RaiseWeldAndLegsPropertyChanged();
        }

        private void OnScanOrientationChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(IValueProperty<char>.Value))
            {
                return;
            }

            UpdateReadOnlyStatus();
            RaiseWeldAndLegsPropertyChanged();
        }

        private void UpdateScanOrientationChangedRegistration()
        {
            // Any part type other than Pipe or CurvedPlate drops the scan-orientation
            // subscription.
            if (_specimen.PartType.Value != PartType.Pipe &&
                _specimen.PartType.Value != PartType.CurvedPlate)
            {
                UnregisterToScanOrientationChangedOnPipe();
                return;
            }

            RegisterToScanOrientationChangedOnPipe();
        }

        private bool AreWeldAllowedToBeVisible()
        {
            // With CouplingCheck, weld display is allowed on any part type except Plate, whatever
            // the weld or overlay state.
            if (_currentFormationType == FormationType.CouplingCheck)
            {
                return _currentSpecimenPartType != PartType.Plate; // In OmniScan we don't allow plate + TopBottom.
            }

            // Otherwise weld display is allowed only when there is a valid custom overlay or the
            // specimen has a weld.
            return _specimen.CustomWeldOverlay.IsValid.Value || _specimen.HasWeld;
        }

        private bool AreLegAllowedToBeVisible()
        {
            // With CouplingCheck, legs are never allowed, so legs and center line stay hidden and
            // legs are read-only.
            if (_currentFormationType == FormationType.CouplingCheck)
            {
                return false; // In OmniScan legs are always hidden.
            }

            // Any formation type other than CouplingCheck allows legs on every part type except
            // Plate.
            return _currentSpecimenPartType != PartType.Plate; // In plate, there is no leg.
        }

        private void RegisterToScanOrientationChangedOnPipe()
        {
            if (!_isRegisteredToScanOrientationChanged)
            {
                // The handler is attached to _specimen.Pipe, and the flag records it so that
                // Unregister removes the same handler.
                _specimen.Pipe.ScanOrientation.PropertyChanged += OnScanOrientationChanged;
                _isRegisteredToScanOrientationChanged = true;
            }
        }

        private void UnregisterToScanOrientationChangedOnPipe()
        {
            if (_isRegisteredToScanOrientationChanged)
            {
                _specimen.Pipe.ScanOrientation.PropertyChanged -= OnScanOrientationChanged;
                _isRegisteredToScanOrientationChanged = false;
            }
        }
    }
}
