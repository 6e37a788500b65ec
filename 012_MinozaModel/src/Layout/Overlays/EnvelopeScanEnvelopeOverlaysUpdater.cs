/*
 * Keeps an observable list of EnvelopeOverlay bands in step with an envelope scan configuration,
 * where each band shades the part of the reference axis outside the configured angle window.
 * BindToConfiguration stores the list, axis and configuration, builds the bands once, and then
 * subscribes to the axis start and end, the first and last angles and the TCG section's context
 * range. Each of these sources triggers a full rebuild. UnbindFromConfiguration drops those
 * subscriptions and disposes the bands, but it keeps the axis and configuration references.
 */
using System.Collections.Generic;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Scans;
using Minoza.Model.UltrasoundTechnology.Calibration;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout.Overlays
{
    internal class EnvelopeScanEnvelopeOverlaysUpdater : IEnvelopeOverlaysUpdater
    {
        /// <summary>
        /// GetNewEnvelopeOvelays yields at most one band on each side of the angle window, so it
        /// never produces more than this count.
        /// </summary>
        internal const int MaximumEnvelopeOvelaysCount = 2;

        /// <summary>
        /// Holds the triggers created in Subscribe; disposing them in UnbindFromConfiguration stops
        /// the axis and angle callbacks.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();

        private IObservableList<EnvelopeOverlay> _envelopeOvelays;
        private IAxis _referenceAxis;
        private IEnvelopeScanConfiguration _modelConfiguration;

        public void BindToConfiguration(IObservableList<EnvelopeOverlay> envelopeOverlays, IAxis referenceAxis, IEnvelopeScanConfiguration modelConfiguration)
        {
            _envelopeOvelays = envelopeOverlays;
            _referenceAxis = referenceAxis;
            _modelConfiguration = modelConfiguration;

            // Update runs before Subscribe, so the first build happens without any change
            // notification. Both calls dereference the axis and configuration, so neither may be
            // null.
            Update();
            Subscribe();
        }

        public void UnbindFromConfiguration()
        {
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();

            if (_modelConfiguration?.TcgSection != null)
            {
                // ContextRangeChanged is a plain event rather than a trigger, so it is removed
                // here separately from the disposed triggers.
                _modelConfiguration.TcgSection.ContextRangeChanged -= UpdateIfChanged;
            }

            if (_envelopeOvelays != null)
            {
                // Existing bands are disposed and the list is emptied before the reference is
                // dropped.
                ClearEnvelopeOvelays();
            }

            _envelopeOvelays = null;
        }

        private void Subscribe()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.End, _ => UpdateIfChanged()));

            // Each angle trigger is added when its angle value exists, since GetNewEnvelopeOvelays
            // reads any angle value that exists.
            if(_modelConfiguration.FirstAngle != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.FirstAngle, _ => UpdateIfChanged()));
            }
            if(_modelConfiguration.LastAngle != null)
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.LastAngle, _ => UpdateIfChanged()));
            }

            if (_modelConfiguration.TcgSection != null)
            {
                _modelConfiguration.TcgSection.ContextRangeChanged += UpdateIfChanged;
            }
        }

        /// <summary>
        /// Adapter for ContextRangeChanged. The tuple is ignored because the rebuild reads the
        /// context angles directly from the TCG section.
        /// </summary>
        private void UpdateIfChanged((int first, int last) obj)
        {
            UpdateIfChanged();
        }

        private void UpdateIfChanged()
        {
            Update();
        }

        private void Update()
        {
            // New bands are computed first. Only then are the old ones disposed and cleared, and
            // Swap receives the new list only when the bound list or the new list is non-empty.
            List<EnvelopeOverlay> newEnvelopeOvelays = GetNewEnvelopeOvelays();

            ClearEnvelopeOvelays();

            if (_envelopeOvelays != null
                && (_envelopeOvelays.Count != 0
                || newEnvelopeOvelays.Count != 0))
            {
                _envelopeOvelays.Swap(newEnvelopeOvelays);
            }
        }

        private List<EnvelopeOverlay> GetNewEnvelopeOvelays()
        {
            var newEnvelopeOvelays = new List<EnvelopeOverlay>();

            // Without a TCG section both angle values are required, so the context-angle fallbacks
            // below are reached only when TcgSection exists.
            if ((_modelConfiguration.FirstAngle == null || _modelConfiguration.LastAngle == null)
                && _modelConfiguration.TcgSection == null)
            {
                return newEnvelopeOvelays;
            }

            // Each angle prefers the explicit configuration value and falls back to the TCG
            // section's context angle.
            double firstAngle = _modelConfiguration.FirstAngle?.Value ?? _modelConfiguration.TcgSection.FirstContextAngle;
            double lastAngle = _modelConfiguration.LastAngle?.Value ?? _modelConfiguration.TcgSection.LastContextAngle;

            double axisStart = _referenceAxis.Start.Value;
            double axisEnd = _referenceAxis.End.Value;

            // Example: an axis from 0 to 90 with first angle 10 and last angle 80 gives bands
            // [0,10] and [80,90]. With a first angle of 0, or a last angle of 90, that side gets
            // no band.
            if (firstAngle > axisStart)
            {
                newEnvelopeOvelays.Add(new EnvelopeOverlay(_referenceAxis, axisStart, firstAngle));
            }

            if (lastAngle < axisEnd)
            {
                newEnvelopeOvelays.Add(new EnvelopeOverlay(_referenceAxis, lastAngle, axisEnd));
            }

            return newEnvelopeOvelays;
        }

        private void ClearEnvelopeOvelays()
        {
            if (_envelopeOvelays == null)
            {
                return;
            }

            foreach (var overlay in _envelopeOvelays)
            {
                overlay.Dispose();
            }
            _envelopeOvelays.Clear();
        }
    }
}
