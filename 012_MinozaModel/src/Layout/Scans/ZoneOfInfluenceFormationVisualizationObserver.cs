/*
 * Raises one parameterless callback when the zone of influence shown by a formation visualization
 * may have changed. It always watches the visualization type. It also watches the
 * total-focusing-method zone of influence, but only while that type is active. Each type change
 * first adds or removes the zone watch and then fires the callback. Each zone change fires the
 * callback directly.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using System;

namespace Minoza.Model.Layout.Scans
{
    internal sealed class ZoneOfInfluenceFormationVisualizationObserver : IDisposable
    {
        /// <summary>
        /// Only one callback is held, and it is skipped while null. It fires on every type change,
        /// including changes to types that are not total focusing method.
        /// </summary>
        public System.Action ZoneOfInfluenceChangeHandler { get; set; }

        public ZoneOfInfluenceFormationVisualizationObserver(IFormationVisualization formationVisualization)
        {
            // Check params
            formationVisualization.ThrowIfNull("formationVisualization");

            _formationVisualization = formationVisualization;

            // Initialize starting Observer
            UpdateZoneOfInfluenceObserver(_formationVisualization.CurrentType.Value);

            // Prepare Visualization Observer
            _typeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                                                                    _formationVisualization.CurrentType,
                                                                    OnVisualizationTypeChanged);
        }

        public void Dispose()
        {
            // Any active zone watch is removed first, and then the type trigger is disposed.
            StopObservingZoneOfInfluence();
            _typeObserver.Dispose();
        }

        private void OnVisualizationTypeChanged(VisualizationType visualizationType)
        {
            // The watch is updated before the handler runs, so the handler sees observation that
            // already matches the new type.
            UpdateZoneOfInfluenceObserver(visualizationType);
            CallHandlers();
        }

        private void UpdateZoneOfInfluenceObserver(VisualizationType visualizationType)
        {
            if (visualizationType == VisualizationType.TotalFocusingMethod)
            {
                StartObservingZoneOfInfluence();
            }
            else
            {
                StopObservingZoneOfInfluence();
            }
        }

        /// <summary>
        /// Disposes and clears the zone trigger. Calling it with no active watch does nothing, so
        /// repeated stops are harmless.
        /// </summary>
        private void StopObservingZoneOfInfluence()
        {
            if (_zoneOfInfluenceObserver == null)
            {
                return;
            }

            _zoneOfInfluenceObserver.Dispose();
            _zoneOfInfluenceObserver = null;
        }

        /// <summary>
        /// Leaves an existing watch in place, so entering total focusing method twice never creates
        /// a second trigger.
        /// </summary>
        private void StartObservingZoneOfInfluence()
        {
            if (_zoneOfInfluenceObserver != null)
            {
                return;
            }

            var tfmVisu = _formationVisualization.TotalFocusingMethodVisualization;
            _zoneOfInfluenceObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                                                        tfmVisu.TotalFocusingMethodZoneOfInfluence,
                                                        OnZoneOfInfluenceChanged);
        }

        private void OnZoneOfInfluenceChanged(IZoneOfInfluence zoneOfInfluence)
        {
            CallHandlers();
        }

        private void CallHandlers()
        {
            if (ZoneOfInfluenceChangeHandler != null)
            {
                ZoneOfInfluenceChangeHandler();
            }
        }

        private readonly IFormationVisualization _formationVisualization;
        private readonly PropertyChangeActionTrigger _typeObserver;
        private PropertyChangeActionTrigger _zoneOfInfluenceObserver;
    }
}
