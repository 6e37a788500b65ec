/*
 * Keeps an observable list of gain reference overlays in step with amplitude settings.
 * BindToConfiguration stores the axis, orientation and settings, builds the first overlays, then
 * subscribes to four settings properties. Each change goes through UpdateIfChanged, which compares
 * the reference amplitude, the show flag and the rectification type against cached copies and
 * skips rebuilds when nothing differs. A rebuild makes fresh overlays, disposes the old ones and
 * swaps the list contents. UnbindFromConfiguration disposes the subscriptions and the overlays,
 * and it must not be followed by an update until the next bind.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Axes;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Layout.Overlays
{
    internal class GainReferenceOverlaysUpdater
    {
        private IObservableList<GainReferenceOverlay> _gainReferenceOverlays;
        private IAxis _referenceAxis;
        private Orientation _segmentOrientation;
        private IAmplitudeSettings _amplitudeSettings;
        /// <summary>
        /// Holds the triggers created in Subscribe so that unbinding can dispose them.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        private IValueProperty<bool> _showGainReferenceOverlays;
        private LastUpdateValues _lastUpdateValues;
        private IValueProperty<RectificationType> _rectificationType;

        public void BindToConfiguration(IObservableList<GainReferenceOverlay> gainRef, IAxis referenceAxis, Orientation orientation, IAmplitudeSettings amplitudeSettings)
        {
            _gainReferenceOverlays = gainRef;
            _referenceAxis = referenceAxis;
            _segmentOrientation = orientation;
            _amplitudeSettings = amplitudeSettings;
            // This is the same property object as IsReferenceGainActivated, so one change fires
            // two triggers. The second trigger finds the cache already current and returns.
            _showGainReferenceOverlays = amplitudeSettings.IsReferenceGainActivated;
            _rectificationType = amplitudeSettings.RectificationType;

            // The list is filled before Subscribe, so no trigger runs on an empty configuration.
            // The call is unconditional, so rebinding always rebuilds even when the cached values
            // match.
            Update();
            Subscribe();
        }

        public void UnbindFromConfiguration()
        {
            _observers.ForEach(o =>
            {
                o.Dispose();
            });
            _observers.Clear();

            // This guard lets unbind run safely when no bind ever happened.
            if (_gainReferenceOverlays != null)
            {
                ClearGainRef();
            }
            _gainReferenceOverlays = null;
            _referenceAxis = null;
        }

        private void Subscribe()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_amplitudeSettings.ReferenceAmplitude, _ => {UpdateIfChanged();}));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_amplitudeSettings.IsReferenceGainActivated, _ => {UpdateIfChanged();}));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_showGainReferenceOverlays, _ => {UpdateIfChanged();}));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_rectificationType, _ => {UpdateIfChanged();}));
        }

        private void SetLastUpdatedValues()
        {
            if (_lastUpdateValues == null)
            {
                _lastUpdateValues = new LastUpdateValues();
            }
            // The amplitude is stored divided by 100, matching NeedToUpdate, so both sides compare
            // on the same scale.
            _lastUpdateValues.SetValues(_amplitudeSettings.ReferenceAmplitude.Value / 100, _showGainReferenceOverlays.Value, _rectificationType.Value);
        }

        private bool NeedToUpdate()
        {
            // A null cache means no update has happened yet, so the first call always rebuilds.
            return _lastUpdateValues == null || _lastUpdateValues.NeedToUpdate(_amplitudeSettings.ReferenceAmplitude.Value / 100, _showGainReferenceOverlays.Value, _rectificationType.Value);
        }

        private void UpdateIfChanged()
        {
            if (!NeedToUpdate())
            { 
                return;
            }
            Update();
        }

        private void Update()
        {
            // The cache is refreshed before the rebuild, so triggers fired during the swap see no
            // change and return.
            SetLastUpdatedValues();
            var newGainRef = GetNewGainRef();
            // The old overlays are disposed while they are still in the list and are replaced only
            // by the swap below.
            DisposeGainRef();

            // When both the old and new lists are empty, Swap is skipped.
            if (_gainReferenceOverlays.Count != 0 || newGainRef.Count != 0)
            {
                _gainReferenceOverlays.Swap(newGainRef);
            }
        }

        private List<GainReferenceOverlay> GetNewGainRef()
        {
            var newGainRefs = new List<GainReferenceOverlay>();
            // With the display off or with NoRectification, the empty result makes Update clear
            // any existing overlays.
            if (!_showGainReferenceOverlays.Value || _rectificationType.Value == RectificationType.NoRectification)
            {
                return newGainRefs;
            }

            // The percentage becomes a fraction, so a ReferenceAmplitude of 80 puts "Ref." at 0.8
            // and "-6dB" at 0.4. Halving the amplitude is about -6 dB, since 20·log10(0.5) ≈
            // -6.02.
            var refValue = (float)(_amplitudeSettings.ReferenceAmplitude.Value) / 100;

            var label = "Ref.";
            newGainRefs.Add(new GainReferenceOverlay(_referenceAxis, _segmentOrientation, refValue, LabelPosition.SameSideAsReferenceAxisRuler, label));

            label = "-6dB";
            newGainRefs.Add(new GainReferenceOverlay(_referenceAxis, _segmentOrientation, refValue / 2, LabelPosition.SameSideAsReferenceAxisRuler, label));

            return newGainRefs;
        }

        private void ClearGainRef()
        {
            DisposeGainRef();
            _gainReferenceOverlays.Clear();
        }

        private void DisposeGainRef()
        {
            foreach (var gainRef in _gainReferenceOverlays)
            {
                gainRef.Dispose();
            }
        }

        /// <summary>
        /// Caches the inputs of the last rebuild. Its default field values are never compared,
        /// because NeedToUpdate is only consulted once SetValues has run. The double comparison is
        /// exact.
        /// </summary>
        private class LastUpdateValues
        {
            private double _refValue;
            private bool _showGainReferenceOverlays;
            private RectificationType _isNoRectificationType;

            public bool NeedToUpdate(double refValue, bool showGainRef, RectificationType isNoRectificationType)
            {
                return _refValue != refValue || 
                       _showGainReferenceOverlays != showGainRef ||
                       _isNoRectificationType != isNoRectificationType;
            }

            public void SetValues(double refValue, bool showGainRef, RectificationType isNoRectificationType)
            {
                _refValue = refValue;
                _showGainReferenceOverlays = showGainRef;
                _isNoRectificationType = isNoRectificationType;
            }
        }
    }
}
