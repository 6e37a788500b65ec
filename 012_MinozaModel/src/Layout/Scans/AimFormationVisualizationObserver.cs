/*
 * Calls AimChangeHandler whenever the visualization type of a formation visualization changes.
 * While that type is ZoneOfInfluence, it also calls the handler when the total focusing method aim
 * changes. A permanent trigger on the type adds or removes a second trigger on the aim as the type
 * enters or leaves ZoneOfInfluence, and Dispose removes both.
 */
using System;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// Observes formation visualization type according to the observed formation visualization.
    /// </summary>
    internal sealed class AimFormationVisualizationObserver : IDisposable
    {
        /// <summary>
        /// A single settable callback. When it is null, changes are simply not reported.
        /// </summary>
        public Action AimChangeHandler { get; set; }

        private readonly IFormationVisualization _formationVisualization;
        private readonly PropertyChangeActionTrigger _typeObserver;
        /// <summary>
        /// Non-null only while the observed type is ZoneOfInfluence.
        /// </summary>
        private PropertyChangeActionTrigger _aimObserver;

        public AimFormationVisualizationObserver(IFormationVisualization formationVisualization)
        {
            formationVisualization.ThrowIfNull(nameof(formationVisualization));
            _formationVisualization = formationVisualization;

            // Aligns the aim observer with the initial type before the type trigger exists. No
            // handler is called for this initial state.
            UpdateAimObserver(_formationVisualization.CurrentType.Value);

            _typeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                _formationVisualization.CurrentType, OnVisualizationTypeChanged);
        }

        public void Dispose()
        {
            StopObserving();
            _typeObserver.Dispose();
        }

        private void OnVisualizationTypeChanged(VisualizationType visualizationType)
        {
            UpdateAimObserver(visualizationType);
            // Handlers run on every type change, whether or not the aim observer was added or
            // removed.
            CallHandlers();
        }

        private void UpdateAimObserver(VisualizationType visualizationType)
        {
            if (visualizationType == VisualizationType.ZoneOfInfluence)
            {
                StartObservingZoneOfInfluence();
            }
            else
            {
                StopObserving();
            }
        }

        /// <summary>
        /// Returns early when nothing is observed, so Dispose and repeated non-zone type changes
        /// can both call it.
        /// </summary>
        private void StopObserving()
        {
            if (_aimObserver == null)
            {
                return;
            }

            _aimObserver.Dispose();
            _aimObserver = null;
        }

        private void StartObservingZoneOfInfluence()
        {
            // Repeated ZoneOfInfluence updates keep the existing trigger instead of creating a
            // second one.
            if (_aimObserver != null)
            {
                return;
            }

            ITotalFocusingMethodVisualization totalFocusingMethodVisualization =
                _formationVisualization.TotalFocusingMethodVisualization;

            _aimObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                totalFocusingMethodVisualization.Aim, OnZoneOfInfluenceChanged);
        }

        private void OnZoneOfInfluenceChanged(IAim aim)
        {
            CallHandlers();
        }

        private void CallHandlers()
        {
            AimChangeHandler?.Invoke();
        }
    }
}
