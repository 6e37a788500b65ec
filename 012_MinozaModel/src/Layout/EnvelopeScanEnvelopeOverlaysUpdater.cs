/*
 * Keeps an observable list of envelope overlays matched to a scan configuration's first and last
 * angles and a reference axis's start and end. BindToConfiguration stores the three inputs,
 * rebuilds the list at once, and then subscribes to changes of the axis bounds, and of the angles
 * when both exist. Every change rebuilds the whole list. The overlays cover the parts of the axis
 * outside the scanned angle range, so the list holds at most two. UnbindFromConfiguration disposes
 * the subscriptions, then disposes and clears the overlays.
 */
using System.Collections.Generic;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout
{
    internal class EnvelopeScanEnvelopeOverlaysUpdater : IEnvelopeOverlaysUpdater
    {
        internal const int MaximumEnvelopeOvelaysCount = 2;
         
        /// <summary>
        /// Triggers are kept here so UnbindFromConfiguration can dispose every subscription made by
        /// Subscribe.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _observers = new List<PropertyChangeActionTrigger>();
        
        private IObservableList<EnvelopeOverlay> _envelopeOvelays;
        private Axes.IAxis _referenceAxis;
        private IEnvelopeScanConfiguration _modelConfiguration;
        
        public void BindToConfiguration(IObservableList<EnvelopeOverlay> envelopeOverlays, Axes.IAxis referenceAxis, IEnvelopeScanConfiguration modelConfiguration)
        {
            _envelopeOvelays = envelopeOverlays;
            _referenceAxis = referenceAxis;
            _modelConfiguration = modelConfiguration;

            // The list is filled from the current values before any trigger exists, so it is
            // correct even if nothing changes later.
            Update();
            Subscribe();
        }

        public void UnbindFromConfiguration()
        {
            _observers.ForEach(o => o.Dispose());
            _observers.Clear();
            
            if (_envelopeOvelays != null)
            {
                ClearEnvelopeOvelays(); 
            }

            _envelopeOvelays = null;
        }

        private void Subscribe()
        {
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.Start, _ => UpdateIfChanged()));
            _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_referenceAxis.End, _ => UpdateIfChanged()));
            
            // When either angle is missing, no angle triggers are made, and GetNewEnvelopeOvelays
            // returns an empty list.
            if (_modelConfiguration.FirstAngle != null
                && _modelConfiguration.LastAngle != null)    
            {
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.FirstAngle, _ => UpdateIfChanged()));
                _observers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_modelConfiguration.LastAngle, _ => UpdateIfChanged()));
            }
        }

        private void UpdateIfChanged()
        {
            Update();
        }

        private void Update()
        {
            // The new overlays are built before the old ones are disposed and cleared, and then
            // the list contents are replaced by them.
            var newEnvelopeOvelays = GetNewEnvelopeOvelays();
            
            ClearEnvelopeOvelays();
            
            if (_envelopeOvelays != null 
                && (_envelopeOvelays.Count > 0 || newEnvelopeOvelays.Count > 0))
            {
                _envelopeOvelays.Swap(newEnvelopeOvelays);
            }
        }

        private List<EnvelopeOverlay> GetNewEnvelopeOvelays()
        {
            var result = new List<EnvelopeOverlay>();
            if (_modelConfiguration.FirstAngle == null
                || _modelConfiguration.LastAngle == null)
            {
                return result;
            }
            
            var firstAngle = _modelConfiguration.FirstAngle.Value;
            var lastAngle = _modelConfiguration.LastAngle.Value;
            var axisStart = _referenceAxis.Start.Value;
            var axisEnd = _referenceAxis.End.Value;

            // Example: axis 0 to 90, first angle 20, last angle 70 gives overlays [0, 20] and [70,
            // 90]. A first angle at or below the axis start adds no leading overlay, and a last
            // angle at or above the axis end adds no trailing one.
            if (firstAngle > axisStart)
            {
                result.Add(new EnvelopeOverlay(_referenceAxis, axisStart, firstAngle));
            }
            
            if (lastAngle < axisEnd)
            {
                result.Add(new EnvelopeOverlay(_referenceAxis, lastAngle, axisEnd));
            }
            
            return result;
        }
        
        private void ClearEnvelopeOvelays()
        {
            if (_envelopeOvelays == null)
            {
                return;
            }

            // Each overlay is disposed, releasing its visibility property, before the list is
            // emptied.
            foreach (var overlay in _envelopeOvelays)
            {
                overlay.Dispose();
            }
            _envelopeOvelays.Clear();
        }
    }
}
