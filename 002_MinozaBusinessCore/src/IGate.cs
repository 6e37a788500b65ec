using System;

using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;

using Minoza.BusinessCore.Specimen;

using Minoza.Model.UltrasoundTechnology.Gate;


namespace Minoza.BusinessCore
{
    /// <summary>
    /// I Gate interface.
    /// </summary>
    public interface IGate
    {
        /// <summary>
        /// Occurs when node type is changed.
        /// </summary>
        event System.Action EventTypeChanged;

        /// <summary>
        /// The identifier for this gate.
        /// </summary>
        uint ID { get; }

        /// <summary>
        /// Gets the is enabled gate.
        /// </summary>
        IObservableValue<bool> IsEnabled { get; }

        /// <summary>
        /// Gets the threshold.
        /// </summary>
        IBoundedValue<double> Threshold { get; }

        /// <summary>
        /// Gets or sets the event type.
        /// </summary>
        GateEventType EventType { get; set; }

        /// <summary>
        /// Peak.
        /// </summary>
        IChoiceValue<GatePeakType> PeakType { get; }

        /// <summary>
        /// Polarity of input signal UI.
        /// </summary>
        IChoiceValue<GateSignalPolarity> SignalPolarity { get; }

        /// <summary>
        /// Gate type.
        /// </summary>
        IChoiceValue<GateConfigurationType> ConfigurationType { get; }

        /// <summary>
        /// Gets the synchronization on I or other gates.
        /// </summary>
        IChoiceValue<SynchronizationSource> SynchronizationSource { get; }

        /// <summary>
        /// Gets the CscanWindows of this gate. The CscanWindows will appear in C-scan and Simultaneous views.
        /// </summary>
        ICscanWindow CscanWindow { get; }

        /// <summary>
        /// Only for gate I, its the size of the A-scan data to retreive.
        /// </summary>
        uint AmplitudeDataSize { get; }

        /// <summary>
        /// Updates gate polarity.
        /// </summary>
        void UpdateSignalPolarity();

        /// <summary>
        /// Saves values for preset switching.
        /// </summary>
        void SaveStartAndWidth();

        /// <summary>
        /// Reapplies start and end.
        /// </summary>
        void ReApplyStartAndWidth();
    }
}
