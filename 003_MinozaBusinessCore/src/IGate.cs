/*
 * Exposes one gate's settings: whether it is enabled, its threshold, event and peak type,
 * polarity, configuration type, synchronization source and C-scan window. EventType is a plain
 * property rather than an observable value, so its changes are announced through the
 * EventTypeChanged event.
 */
using BaseUtil.Net.Value;

using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore
{
    public interface IGate
    {
        event System.Action EventTypeChanged;
        uint ID { get; }

        IObservableValue<bool> IsEnabled { get; }
        IBoundedValue<double> Threshold { get; }
        GateEventType EventType { get; set; }
        IChoiceValue<GatePeakType> PeakType { get; }

        IChoiceValue<GateSignalPolarity> SignalPolarity { get; }

        IChoiceValue<GateConfigurationType> ConfigurationType { get; }

        IChoiceValue<SynchronizationSource> SynchronizationSource { get; }

        /* Cscan Start & Range */
        ICscanWindow CscanWindow { get; }

        uint AmplitudeDataSize { get; }

        void UpdateSignalPolarity();

        void SaveStartAndWidth();
        void ReApplyStartAndWidth();
    }
}
