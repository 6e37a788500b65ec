/*
 * The internal side of a gate. Its events signal changes to the synchronization type, the gate
 * cycle, the readings configuration, the enabled state, and the thickness after a peak-type or
 * event-type change. Its methods set the A-scan synchronization type, make the synchronization
 * type or the configuration type read-only, raise the gate cycle event, and refresh the available
 * synchronization sources.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.UltrasoundTechnology.Gate
{
    internal interface IInternalGate : IGate
    {
        event EventHandler SynchronizationTypeChanged;

        event Action<IGate> UpdateGateCycleHandler;

        event Action ConfigureReadings;

        event Action IsEnabledChanged;

        event Action UpdateThicknessAfterPeakTypeChange;

        event Action UpdateThicknessAfterEventTypeChange;

        IValueProperty<bool> AScanSynchronizationReadOnly { get; }

        void UpdateAvailableSynchronizationSource();

        void SetSynchronizationTypeReadOnly(bool isReadOnly);

        void RaiseUpdateGateCycleHandler();

        void SetAscanSynchronizationType(AScanSynchronizationType ascanSynchronizationType);

        void SetConfigurationTypeReadOnly(bool isReadOnly);
    }
}
