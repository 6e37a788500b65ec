/*
 * Keeps an automatic scan-plan zoom in step with a formation visualization. It calls the zoom
 * updater's Update when the formation's visibility changes, when the total focusing method
 * visualization switches to another computation zone, or when the currently bound zone reports its
 * own change. At most one zone is subscribed at a time, tracked in _lastComputationZone, and on a
 * switch the old zone is unsubscribed before the new one is bound. Dispose detaches from the
 * formation, its visualization and the bound zone.
 */
using System;
using Minoza.Model.Display;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Tool
{
    internal class ReactiveFormationVisualization : IDisposable
    {
        private readonly IScanPlanAutomaticZoomUpdater _zoomUpdater;
        private readonly IFormationVisualization _formation;
        /// <summary>
        /// The zone whose ComputationZoneChanged is currently subscribed, or null when none is;
        /// BindToComputationZone requires it to be null.
        /// </summary>
        private IComputationZone _lastComputationZone;

        public ReactiveFormationVisualization(IScanPlanAutomaticZoomUpdater zoomUpdater, IFormationVisualization formation)
        {
            if (zoomUpdater == null)
            {
                throw new ArgumentNullException("zoomUpdater");
            }
            if (formation == null)
            {
                throw new ArgumentNullException("formation");
            }

            _zoomUpdater = zoomUpdater;
            _formation = formation;

            _formation.TotalFocusingMethodVisualization.ComputationZoneChanged += OnComputationZoneChanged;

            if (_formation.TotalFocusingMethodVisualization.TotalFocusingMethodComputationZone != null)
            {
                BindToComputationZone(_formation.TotalFocusingMethodVisualization.TotalFocusingMethodComputationZone);
            }

            _formation.IsVisibleChanged += FormationIsVisibleChanged;
        }

        private void OnComputationZoneChanged()
        {
            // Must run before binding, otherwise BindToComputationZone finds the previous zone
            // still recorded and throws.
            UnregisterFromLastComputationZone();
            if (_formation.TotalFocusingMethodVisualization.TotalFocusingMethodComputationZone != null)
            {
                BindToComputationZone(_formation.TotalFocusingMethodVisualization.TotalFocusingMethodComputationZone);
            }
            // Update runs even when the new zone is null, so the zoom also reacts to the zone
            // being removed.
            _zoomUpdater.Update();
        }

        private void FormationIsVisibleChanged()
        {
            _zoomUpdater.Update();
        }

        public void Dispose()
        {
            _formation.TotalFocusingMethodVisualization.ComputationZoneChanged -= OnComputationZoneChanged;
            _formation.IsVisibleChanged -= FormationIsVisibleChanged;

            UnregisterFromLastComputationZone();
        }

        private void UnregisterFromLastComputationZone()
        {
            if (_lastComputationZone == null)
            {
                return;
            }

            UnbindFromComputationZone(_lastComputationZone);
            _lastComputationZone = null;
        }

        private void BindToComputationZone(IComputationZone computationZone)
        {
            if (computationZone == null)
            {
                return;
            }

            if (_lastComputationZone != null)
            {
                // Enforces the single-subscription rule: binding again without unregistering would
                // leave the old zone's handler attached but no longer tracked.
                throw new InvalidOperationException("Last computation zone not unregistered.");
            }

            computationZone.ComputationZoneChanged += ComputationZoneChanged;
            _lastComputationZone = computationZone;
        }

        private void UnbindFromComputationZone(IComputationZone computationZone)
        {
            if (computationZone == null)
            {
                return;
            }

            computationZone.ComputationZoneChanged -= ComputationZoneChanged;
        }

        private void ComputationZoneChanged(object sender, EventArgs e)
        {
            _zoomUpdater.Update();
        }
    }
}
