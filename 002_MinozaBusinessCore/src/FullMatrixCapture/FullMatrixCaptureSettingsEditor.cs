/*
 * Presents the full matrix capture settings of the selected group as two bindable properties: a
 * TFM envelope toggle and an FMC mode choice. Both delegate to _fullMatrixCaptureSettings, which
 * UpdateFullMatrixCaptureSettings resolves from the selector's group in the constructor and on
 * every change of the selected group. After each change of group, the mode choice list is rebuilt
 * and both properties are renotified. Writing either property notifies the other, because each
 * setting affects the other's editability.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    public sealed class FullMatrixCaptureSettingsEditor : IFullMatrixCaptureSettingsEditor, IDisposable
    {
        /// <summary>
        /// Settings of the last selected group that had any; left unchanged when a newly selected
        /// group has none.
        /// </summary>
        private IFullMatrixCaptureSettings _fullMatrixCaptureSettings;
        private readonly SimpleValueProperty<bool> _tfmEnvelopeEnabled;
        private readonly SimpleChoiceProperty<FmcMode> _fmcMode;
        private readonly IReadOnlyValueProperty<IGroup> _groupSelector;
        private readonly IReadOnlyList<IContextGroup> _businessGroups;

        public IValueProperty<bool> TfmEnvelopeEnabled { get { return _tfmEnvelopeEnabled; } }
        public IChoiceProperty<FmcMode> FmcMode { get { return _fmcMode; } }

        public FullMatrixCaptureSettingsEditor(IReadOnlyValueProperty<IGroup> groupSelector, IReadOnlyList<IContextGroup> businessGroups)
        {
            _groupSelector = groupSelector;
            _businessGroups = businessGroups;

            // Must run before InitializeFmcMode, which reads the available modes from these
            // settings immediately.
            UpdateFullMatrixCaptureSettings();

            _tfmEnvelopeEnabled = InitializeTfmEnvelopeEnabled();
            _fmcMode = InitializeFmcMode();

            _groupSelector.PropertyChanged += OnGroupSelectorPropertyChanged;
        }

        public void Dispose()
        {
            _groupSelector.PropertyChanged -= OnGroupSelectorPropertyChanged;
        }

        private SimpleValueProperty<bool> InitializeTfmEnvelopeEnabled()
        {
            return new SimpleValueProperty<bool>(
                getter: GetTfmEnvelopeEnabled,
                setter: SetTfmEnvelopeEnabled,
                isReadonlyGetter: IsTfmEnvelopeReadonly);
        }

        private SimpleChoiceProperty<FmcMode> InitializeFmcMode()
        {
            // Captured once at construction; later group changes replace the list through
            // ChangeAvailableValues.
            var availableFmcModes = _fullMatrixCaptureSettings.GetAvailableFmcModes();

            return new SimpleChoiceProperty<FmcMode>(
                getter: GetFmcMode,
                setter: SetFmcMode,
                availableValues: availableFmcModes,
                isReadonlyGetter: IsFmcModeReadonly);
        }

        private bool GetTfmEnvelopeEnabled()
        {
            return _fullMatrixCaptureSettings.TFMEnvelopeEnabled;
        }

        /// <summary>
        /// Toggling the envelope can change whether the mode is editable, so only FmcMode's
        /// read-only state is re-raised.
        /// </summary>
        private void SetTfmEnvelopeEnabled(bool value)
        {
            _fullMatrixCaptureSettings.TFMEnvelopeEnabled = value;
            _fmcMode.NotifyIsReadonlyPropertyChanged();
        }

        private bool IsTfmEnvelopeReadonly()
        {
            return _fullMatrixCaptureSettings.IsTfmEnvelopeReadonly();
        }

        private FmcMode GetFmcMode()
        {
            return _fullMatrixCaptureSettings.FmcMode;
        }

        /// <summary>
        /// A mode change re-raises every notification on the envelope property, covering both its
        /// value and its read-only state.
        /// </summary>
        private void SetFmcMode(FmcMode value)
        {
            _fullMatrixCaptureSettings.FmcMode = value;
            _tfmEnvelopeEnabled.NotifyAllPropertyChanged();
        }

        private bool IsFmcModeReadonly()
        {
            return _fullMatrixCaptureSettings.IsFmcModeReadonly();
        }

        private void UpdateFullMatrixCaptureSettings()
        {
            var groupId = _groupSelector.Value.ID;

            // Null when no group matches the ID, the group is not a TFM context group, or its
            // settings value is null.
            var fullMatrixCaptureSettings = (_businessGroups.FirstOrDefault(g => g.ID == groupId) as ITotalFocusingMethodContextGroup)?.FullMatrixCaptureSettings?.Value;
            if (fullMatrixCaptureSettings == null)
            {
                return;
            }

            _fullMatrixCaptureSettings = fullMatrixCaptureSettings;
        }

        private void OnGroupSelectorPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(_groupSelector.Value))
            {
                return;
            }

            if (_groupSelector?.Value == null)
            {
                return;
            }

            if (_businessGroups == null)
            {
                return;
            }

            // Unlike the box gate editor, there is no technology check here. A group without
            // settings keeps the old settings, yet both properties are still renotified.
            UpdateFullMatrixCaptureSettings();
            _fmcMode.ChangeAvailableValues(_fullMatrixCaptureSettings.GetAvailableFmcModes());
            _fmcMode.NotifyAllPropertyChanged();
            _tfmEnvelopeEnabled.NotifyAllPropertyChanged();
        }
    }
}
