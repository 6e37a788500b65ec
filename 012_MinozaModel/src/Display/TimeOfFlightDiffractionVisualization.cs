/*
 * Forwards property changes of the current formation's beam spread as BeamSpreadChanged, but only
 * while the formation counts as TOFD. A nested observer watches the formation type and, while that
 * type is Conventional, the formation's inspection technique. A change to either re-runs the
 * unsubscribe-then-subscribe step, so the beam-spread handler follows the active formation and
 * TOFD state. Dispose ends the observer and removes the beam-spread handler.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.SingleElement;
using System;
using System.ComponentModel;

namespace Minoza.Model.Display
{
    internal sealed class TimeOfFlightDiffractionVisualization : ITimeOfFlightDiffractionVisualization
    {
        private readonly IInternalFormationSettings _formationSettings;
        private readonly InspectionTechniqueObserver _inspectionTechniqueObserver;

        public event EventHandler BeamSpreadChanged;

        /// <summary>
        /// Evaluated on every read, so it always reflects the current settings.
        /// </summary>
        public bool IsActive => IsFormationTofd();

        public TimeOfFlightDiffractionVisualization(IInternalFormationSettings formationSettings)
        {
            formationSettings.ThrowIfNull(nameof(formationSettings));

            _formationSettings = formationSettings;
            _inspectionTechniqueObserver = new InspectionTechniqueObserver(formationSettings, OnInspectionTechniqueChanged);

            // The observer exists before this call, so every later type or technique change also
            // reaches UpdateOnBeamSpreadSubscription.
            UpdateOnBeamSpreadSubscription();
        }

        public void Dispose()
        {
            _inspectionTechniqueObserver.Dispose();
            UnsubscribeOnBeamSpreadChanged();
        }

        private bool IsFormationTofd()
        {
            return _formationSettings.IsFormationTofd();
        }

        private void OnInspectionTechniqueChanged()
        {
            UpdateOnBeamSpreadSubscription();
        }

        /// <summary>
        /// Removing before adding means repeated calls never attach the handler twice. Removing a
        /// handler that is not attached has no effect.
        /// </summary>
        private void UpdateOnBeamSpreadSubscription()
        {
            UnsubscribeOnBeamSpreadChanged();
            SubscribeOnBeamSpreadChanged();
        }

        /// <summary>
        /// Nothing is attached when there is no formation or it is not TOFD, so BeamSpreadChanged
        /// stays silent outside TOFD.
        /// </summary>
        private void SubscribeOnBeamSpreadChanged()
        {
            var formation = _formationSettings.GetInternalUltrasoundFormation();
            if (formation == null || !IsActive)
            {
                return;
            }

            var beamSpread = formation.RayTracing.BeamSpread;
            beamSpread.PropertyChanged += OnBeamSpreadChanged;
        }

        /// <summary>
        /// Unlike subscribing, this skips the IsActive check, so the handler is removed even after
        /// the formation has stopped being TOFD. It acts on the formation returned at call time.
        /// </summary>
        private void UnsubscribeOnBeamSpreadChanged()
        {
            var formation = _formationSettings.GetInternalUltrasoundFormation();
            if (formation == null)
            {
                return;
            }

            var beamSpread = formation.RayTracing.BeamSpread;
            beamSpread.PropertyChanged -= OnBeamSpreadChanged;
        }

        /// <summary>
        /// Passes the original sender and property arguments through unchanged.
        /// </summary>
        private void OnBeamSpreadChanged(object sender, PropertyChangedEventArgs e)
        {
            BeamSpreadChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Turns changes to the formation type, or to a conventional formation's inspection
        /// technique, into a single parameterless callback.
        /// </summary>
        private sealed class InspectionTechniqueObserver : IDisposable
        {
            private readonly IFormationSettings _formationSettings;
            private readonly Action _changedHandler;
            private readonly PropertyChangeActionTrigger _formationTypeObserver;

            /// <summary>
            /// Holds a value only while the formation type is Conventional, and is null otherwise.
            /// </summary>
            private PropertyChangeActionTrigger _inspectionTechniqueObserver;

            public InspectionTechniqueObserver(IFormationSettings formationSettings, Action changedHandler)
            {
                changedHandler.ThrowIfNull(nameof(changedHandler));

                _formationSettings = formationSettings;
                _changedHandler = changedHandler;
                _formationTypeObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(formationSettings.Type, OnFormationTypeChanged);

                UpdateFormationSubscription();
            }

            public void Dispose()
            {
                _formationTypeObserver.Dispose();
                UnsubscribeInspectionTechnique();
            }

            /// <summary>
            /// The previous technique trigger is disposed before any new one is made, so at most
            /// one is alive. Only a Conventional formation has its inspection technique watched.
            /// </summary>
            private void UpdateFormationSubscription()
            {
                UnsubscribeInspectionTechnique();

                if (_formationSettings.Type.Value != FormationType.Conventional)
                {
                    return;
                }

                var conventionalFormation = _formationSettings.Conventional.Value;
                SubscribeInspectionTechnique(conventionalFormation);
            }

            private void SubscribeInspectionTechnique(IConventionalFormation conventionalFormation)
            {
                _inspectionTechniqueObserver = PropertyChangeActionTriggerFactory.CreateValueActionTrigger(
                    conventionalFormation.InspectionTechnique,
                    OnInspectionTechniqueChanged);
            }

            private void UnsubscribeInspectionTechnique()
            {
                _inspectionTechniqueObserver?.Dispose();
                _inspectionTechniqueObserver = null;
            }

            /// <summary>
            /// The subscription is moved to the new formation before the callback runs, so the
            /// owner already sees the updated state when it resubscribes.
            /// </summary>
            private void OnFormationTypeChanged(FormationType formationType)
            {
                UpdateFormationSubscription();
                _changedHandler();
            }

            private void OnInspectionTechniqueChanged(InspectionTechnique inspectionTechnique)
            {
                _changedHandler();
            }
        }
    }
}
