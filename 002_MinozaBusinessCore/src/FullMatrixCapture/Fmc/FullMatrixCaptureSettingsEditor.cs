/*
 * Exposes the TFM mode, TFM envelope, white-noise filter and matrix capture type of the selected
 * group as bindable properties whose getter, setter and read-only delegates read the group and its
 * settings at call time. The selected group is found by ID among the business groups and cached
 * with its settings; a change of the selector's Value repeats that lookup and re-notifies the
 * properties. Mode and envelope changes are applied inside a data pipeline scope and finished with
 * FinalizeContextGroupsUpdate, then the dependent properties are re-notified. Dispose detaches the
 * selector handler and the settings handler.
 */
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    /// <summary>
    /// Full Matrix Capture settings editor
    /// </summary>
    public sealed class FullMatrixCaptureSettingsEditor : IFullMatrixCaptureSettingsEditor
    {
        private readonly SimpleValueProperty<bool> _tfmEnvelopeEnabled;
        private readonly SimpleChoiceProperty<TfmMode> _tfmModeProperty;
        private readonly SimpleValueProperty<bool> _whiteNoiseFilterEnabled;
        private readonly SimpleChoiceProperty<MatrixCaptureType> _fullMatrixCaptureTypeProperty;
        private readonly SimpleNumericProperty<double> _whiteNoiseFilterQuantile;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeableFactory;
        private readonly IReadOnlyValueProperty<IGroup> _groupSelector;
        private readonly IReadOnlyList<IContextGroup> _businessGroups;
        private readonly IFullMatrixCaptureTechnology _fmcTechno;
        /// <summary>
        /// Replaced on each successful group lookup; available TFM modes and capture types are read
        /// from it.
        /// </summary>
        private IFullMatrixCaptureSettings _fmcSettings;
        /// <summary>
        /// Null when the selected group is not a TFM context group; the envelope and mode getters
        /// fall back to defaults, while the white-noise delegates dereference it directly.
        /// </summary>
        private ITotalFocusingMethodContextGroup _currentGroup;
        private readonly State _currentState;

        /// <summary>
        /// Enables or disables the TFM envelope
        /// </summary>
        public IValueProperty<bool> TfmEnvelopeEnabled => _tfmEnvelopeEnabled;

        /// <summary>
        /// Gets or sets the TFM mode
        /// </summary>
        public IChoiceProperty<TfmMode> TfmModeProperty => _tfmModeProperty;

        /// <summary>
        /// The white noise filter quantile
        /// </summary>
        public INumericProperty<double> WhiteNoiseFilterQuantile => _whiteNoiseFilterQuantile;

        /// <summary>
        /// Enables or disables the white noise filter
        /// </summary>
        public IValueProperty<bool> WhiteNoiseFilterEnabled => _whiteNoiseFilterEnabled;

        /// <summary>
        /// Full Matrix Capture type
        /// </summary>
        public IChoiceProperty<MatrixCaptureType> MatrixCaptureType => _fullMatrixCaptureTypeProperty;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="groupSelector">group selector</param>
        /// <param name="businessGroups">business groups</param>
        /// <param name="dataPipelineScopeableFactory">data pipeline scope factory</param>
        /// <param name="fmcTechno">fmc technology</param>
        /// <param name="state">system state</param>
        public FullMatrixCaptureSettingsEditor(
            IReadOnlyValueProperty<IGroup> groupSelector,
            IReadOnlyList<IContextGroup> businessGroups,
            IDataPipelineScopeFactory dataPipelineScopeableFactory,
            IFullMatrixCaptureTechnology fmcTechno,
            State state)
        {
            _groupSelector = groupSelector;
            _businessGroups = businessGroups;
            _dataPipelineScopeableFactory = dataPipelineScopeableFactory;
            _fmcTechno = fmcTechno;
            _currentState = state;
            // Runs before the properties are built because the mode and capture type properties
            // take their available values from _fmcSettings when constructed.
            UpdateFullMatrixCaptureSettings();

            _tfmEnvelopeEnabled = InitializeTfmEnvelopeEnabled();
            _tfmModeProperty = InitializeTfmModeProperty();
            _whiteNoiseFilterQuantile = InitializeWhiteNoiseFilterQuantile();
            _whiteNoiseFilterEnabled = InitializeWhiteNoiseFilterEnabled();
            _fullMatrixCaptureTypeProperty = InitializeFullMatrixCaptureType();

            // Subscribed last, so a selector change cannot reach the handler before every property
            // field is set.
            _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
        }

        private SimpleChoiceProperty<MatrixCaptureType> InitializeFullMatrixCaptureType()
        {
            // Available types are read once here from the settings current at construction; the
            // type is read-only in Analysis state or whenever more than one business group exists,
            // so two groups keep it fixed even outside Analysis.
            return new SimpleChoiceProperty<MatrixCaptureType>(
                () => _fmcSettings.MatrixCaptureType,
                value => _fmcSettings.MatrixCaptureType = value,
                _fmcSettings.GetAvailableFullMatrixCaptureType(),
                () => _currentState == State.Analysis || _businessGroups.Count > 1);
        }

        /// <summary>
        /// Disposes this editor
        /// </summary>
        public void Dispose()
        {
            _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
            // Only the settings object cached at this moment is detached.
            _fmcSettings.MatrixCaptureTypeChanged -= OnMatrixCaptureTypeChanged;
        }

        #region whiteNoiseFilter
        private SimpleValueProperty<bool> InitializeWhiteNoiseFilterEnabled()
        {
            // The third delegate makes the switch read-only whenever the group's TFM mode is not
            // Pci.
            return new SimpleValueProperty<bool>(
                GetWhiteNoiseFilterEnabled,
                SetWhiteNoiseFilterEnabled,
                IsPropertyEnable);
        }

        private SimpleNumericProperty<double> InitializeWhiteNoiseFilterQuantile()
        {
            // Minimum and maximum come from the group's filter limits at call time, and the
            // quantile is read-only while the filter is disabled.
            return new SimpleNumericProperty<double>(
                GetQuantile,
                SetQuantile,
                getMinimum: () => _currentGroup.PciWhiteNoiseFilter.MinimumPercent,
                getMaximum: () => _currentGroup.PciWhiteNoiseFilter.MaximumPercent,
                isReadonly: () => !_currentGroup.PciWhiteNoiseFilter.IsEnabled,
                unitParameters: new UnitParameters<double>(
                    UnitType.Percent,
                    new List<double> { 1e-05, 0.0001, 0.001, 0.01, 0.1, 1d, 10d }));
        }

        private bool GetWhiteNoiseFilterEnabled()
        {
            return _currentGroup.PciWhiteNoiseFilter.IsEnabled;
        }

        private void SetWhiteNoiseFilterEnabled(bool value)
        {
            _currentGroup.PciWhiteNoiseFilter.IsEnabled = value;

            // The quantile's read-only state depends on IsEnabled, so it is re-notified after each
            // set.
            _whiteNoiseFilterQuantile.NotifyIsReadonlyPropertyChanged();
        }

        private double GetQuantile()
        {
            return _currentGroup.PciWhiteNoiseFilter.Quantile;
        }

        private void SetQuantile(double value)
        {
            _currentGroup.PciWhiteNoiseFilter.Quantile = value;
        }

        private bool IsPropertyEnable()
        {
            return _currentGroup.TfmMode != TfmMode.Pci;
        }
        #endregion

        #region TfmEnvelopeEnabled
        private SimpleValueProperty<bool> InitializeTfmEnvelopeEnabled()
        {
            return new SimpleValueProperty<bool>(
                GetTfmEnvelopeEnabled,
                SetTfmEnvelopeEnabled,
                IsTfmEnvelopeReadonly);
        }

        private bool GetTfmEnvelopeEnabled()
        {
            // With no TFM group selected the envelope reads as disabled.
            return _currentGroup?.IsEnvelopeEnabled ?? false;
        }

        private void SetTfmEnvelopeEnabled(bool value)
        {
            // The change and FinalizeContextGroupsUpdate run together inside one pipeline scope,
            // opened with both flags true as in the mode setter.
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(true, true))
            {
                _currentGroup.IsEnvelopeEnabled = value;
                _fmcTechno.FinalizeContextGroupsUpdate(true, false);
                _tfmModeProperty.NotifyIsReadonlyPropertyChanged();
            }
        }

        private bool IsTfmEnvelopeReadonly()
        {
            // A null group or any mode other than DelayAndSum makes the envelope read-only; with
            // DelayAndSum it is read-only only in Analysis state, so Pci outside Analysis is still
            // read-only.
            if (_currentGroup?.TfmMode != TfmMode.DelayAndSum)
                return true;
            return _currentState == State.Analysis;
        }
        #endregion

        #region TfmModeProperty
        private SimpleChoiceProperty<TfmMode> InitializeTfmModeProperty()
        {
            return new SimpleChoiceProperty<TfmMode>(
                GetTfmMode,
                SetTfmModeForCurrentGroup,
                _fmcSettings.GetAvailableTfmModes(),
                IsTfmModeReadonly);
        }

        private TfmMode GetTfmMode()
        {
            // With no TFM group selected the mode reads as DelayAndSum.
            return _currentGroup?.TfmMode ?? TfmMode.DelayAndSum;
        }

        private void SetTfmModeForCurrentGroup(TfmMode tfmMode)
        {
            using (_dataPipelineScopeableFactory.GetScopeFromAccessor(true, true))
            {
                _currentGroup.TfmMode = tfmMode;
                _fmcTechno.FinalizeContextGroupsUpdate(true, true); //Should be called after group availability is updated, otherwise the group selector is out of sync
                    
                //notify envelope changed because when TFM mode is switched the envelope enable property has changed
                _tfmEnvelopeEnabled.NotifyAllPropertyChanged();
                // The white-noise switch is read-only unless the mode is Pci, so it and the
                // quantile are refreshed after a mode change.
                _whiteNoiseFilterEnabled.NotifyAllPropertyChanged();
                _whiteNoiseFilterQuantile.NotifyAllPropertyChanged();
            }
        }

        private bool IsTfmModeReadonly()
        {
            // The mode is fixed only in Analysis state.
            return _currentState == State.Analysis;
        }
        #endregion

        #region common
        private void UpdateFullMatrixCaptureSettings()
        {
            var id = _groupSelector.Value.ID;
            // Groups are matched by ID, and a match that is not a TotalFocusingMethod context
            // group yields null.
            _currentGroup = _businessGroups.FirstOrDefault(g => g.ID == id) as ITotalFocusingMethodContextGroup;

            var currentFullMatrixCaptureSettings = _currentGroup?.FullMatrixCaptureSettings;
            // Without settings the previous _fmcSettings and its subscription are kept, although
            // _currentGroup has already been replaced, possibly by null.
            if (currentFullMatrixCaptureSettings == null)
                return;

            _fmcSettings = currentFullMatrixCaptureSettings;

            // Each successful lookup subscribes the new settings so capture type changes re-notify
            // the property.
            _fmcSettings.MatrixCaptureTypeChanged += OnMatrixCaptureTypeChanged;
        }

        private void OnMatrixCaptureTypeChanged()
        {
            _fullMatrixCaptureTypeProperty.NotifyValuePropertyChanged();
        }

        private void OnGroupSelectorPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes of the selector's Value matter; nameof yields the plain string Value.
            if (e.PropertyName != nameof(_groupSelector.Value))
                return;

            if (_groupSelector?.Value == null)
                return;

            if (_businessGroups == null)
                return;

            UpdateFullMatrixCaptureSettings();

            // Available TFM modes come from the newly cached settings, so the list is replaced
            // before the notifications go out.
            _tfmModeProperty.ChangeAvailableValues(_fmcSettings.GetAvailableTfmModes());
            _tfmModeProperty.NotifyAllPropertyChanged();
            _tfmEnvelopeEnabled.NotifyAllPropertyChanged();
            // The white-noise delegates dereference _currentGroup without a null check, so they
            // are notified only when a group was found.
            if (_currentGroup != null)
            {
                _whiteNoiseFilterEnabled.NotifyAllPropertyChanged();
                _whiteNoiseFilterQuantile.NotifyAllPropertyChanged();
            }

            _fullMatrixCaptureTypeProperty.NotifyAllPropertyChanged();
        }
        #endregion
    }
}
