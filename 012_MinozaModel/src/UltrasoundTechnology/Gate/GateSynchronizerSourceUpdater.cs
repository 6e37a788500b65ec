/*
 * Refreshes the synchronization sources each gate of a group may offer, and converts between gate
 * synchronization types and business-core synchronization sources. The constructor subscribes to
 * changes in the group's gate list and in the A-scan synchronization choice. Either change, or a
 * formation type update, makes every gate recompute its available sources.
 * UpdateAvailableSynchronizationSource refreshes every gate except the one that changed. Dispose
 * removes the two handlers added in the constructor.
 */
namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using System.Collections.Specialized;
    using System.ComponentModel;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Value.Presentation;

    using Minoza.BusinessCore;

    internal sealed class GateSynchronizerSourceUpdater : IGateSynchronizerSourceUpdater
    {
        private readonly IObservableReadOnlyList<IInternalGate> _modelGroupGates;
        private readonly IChoiceProperty<AScanSynchronizationType> _aScanSynchronization;

        public bool IsAScanSynchronizationEnabled => _aScanSynchronization.Value == AScanSynchronizationType.GateICrossing;

        public GateSynchronizerSourceUpdater(IObservableReadOnlyList<IInternalGate> modelGroupGates, IChoiceProperty<AScanSynchronizationType> aScanSynchronization)
        {
            _modelGroupGates = modelGroupGates;
            _modelGroupGates.CollectionChanged += OnModelGroupGatesChanged;

            _aScanSynchronization = aScanSynchronization;
            _aScanSynchronization.PropertyChanged += OnAScanSynchronizationTypeChanged;
        }

        public void Dispose()
        {
            _modelGroupGates.CollectionChanged -= OnModelGroupGatesChanged;
            _aScanSynchronization.PropertyChanged -= OnAScanSynchronizationTypeChanged;
        }

        /// <summary>
        /// Check all other gates that are using the available values and reset them in order
        /// to update their states.
        /// </summary>
        public void UpdateAvailableSynchronizationSource(GateID changedGateId)
        {
            foreach (var modelGate in _modelGroupGates)
            {
                // The gate whose numeric ID equals the changed gate's ID is skipped.
                if (modelGate.ID != (uint)changedGateId)
                {
                    modelGate.UpdateAvailableSynchronizationSource();
                }
            }
        }

        public void UpdateFormationType(FormationType formationType)
        {
            SynchronizeAllGateSourceAvailableValues();
        }

        public static Minoza.BusinessCore.SynchronizationSource SynchronizationTypeToSource(GateSynchronizationType gateSynchronizationType)
        {
            switch (gateSynchronizationType)
            {
                case GateSynchronizationType.GateACrossing:
                    return Minoza.BusinessCore.SynchronizationSource.CreateGate(1, GateEventType.Crossing);

                case GateSynchronizationType.GateAPeak:
                    return Minoza.BusinessCore.SynchronizationSource.CreateGate(1, GateEventType.Peak);

                case GateSynchronizationType.GateICrossing:
                    return Minoza.BusinessCore.SynchronizationSource.CreateGate(0, GateEventType.Crossing);

                default:
                    return Minoza.BusinessCore.SynchronizationSource.CreateMainBang();
            }
        }

        public static GateSynchronizationType SynchronizationSourceToType(Minoza.BusinessCore.SynchronizationSource synchronizationSource)
        {
            var gateEvent = synchronizationSource.GateEvent;
            var gateId = synchronizationSource.GateId;

            // A source with no gate ID reads as Pulse.
            if (!gateId.HasValue)
                return GateSynchronizationType.Pulse;

            switch (gateId.Value)
            {
                case 0:
                    // Gate 0 maps only to crossing, so a gate 0 peak source becomes Pulse and does
                    // not round-trip; gate IDs other than 0 and 1 also give Pulse.
                    return gateEvent == GateEventType.Peak ? GateSynchronizationType.Pulse : GateSynchronizationType.GateICrossing;

                case 1:
                    return gateEvent == GateEventType.Peak ? GateSynchronizationType.GateAPeak : GateSynchronizationType.GateACrossing;

                default:
                    return GateSynchronizationType.Pulse;
            }
        }

        public static GateSynchronizationType GetGateSynchronizationType(GateID gateId, GateEventType gateEventType)
        {
            switch (gateId)
            {
                case GateID.I:
                    return gateEventType == GateEventType.Peak ? GateSynchronizationType.Pulse : GateSynchronizationType.GateICrossing;

                case GateID.A:
                    return gateEventType == GateEventType.Peak ? GateSynchronizationType.GateAPeak : GateSynchronizationType.GateACrossing;

                default:
                    return GateSynchronizationType.Pulse;
            }
        }

        private void OnModelGroupGatesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SynchronizeAllGateSourceAvailableValues();
        }

        private void SynchronizeAllGateSourceAvailableValues()
        {
            // Every gate recomputes its available sources, including the one whose change
            // triggered the refresh.
            foreach (var gate in _modelGroupGates)
            {
                gate.UpdateAvailableSynchronizationSource();
            }
        }

        private void OnAScanSynchronizationTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to Value trigger a refresh; notifications for other property names are
            // ignored.
            if (e.PropertyName == "Value")
            {
                SynchronizeAllGateSourceAvailableValues();
            }
        }
    }
}
