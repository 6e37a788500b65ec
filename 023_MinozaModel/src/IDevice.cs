/*
 * Contract grouping what the model reaches through one device: selection and cursor state, alarms
 * and digital inputs, hardware information, groups and the probe assembly choice, and one entry
 * point per ultrasound technology. IDeviceSelector hands out the current instance through its
 * CurrentDevice property.
 */
namespace Minoza.Model
{
    using BaseUtil.Net.Value.Presentation;

    using Minoza.Model.Alarm;
    using Minoza.Model.Data;
    using Minoza.Model.DigitalInput;
    using Minoza.Model.Playback;
    using Minoza.Model.Probe;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.MultiElement;
    using Minoza.Model.UltrasoundTechnology.SingleElement;
    using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
    using Minoza.Model.Version;

    public interface IDevice
    {
        string UserName { get; }

        ICurrentSelections CurrentSelections { get; }

        IAlarms Alarms { get; }

        IChoiceProperty<IDigitalInput> DigitalInputs { get; }

        ICursorPositions CursorPositions { get; }

        IHardwareInformationSettings HardwareInformationSettings { get; }

        IGroups Groups { get; }

        IChoiceProperty<IProbeAssembly> ProbeAssemblySelector { get; }

        IConventionalTechnology ConventionalTechnology { get; }

        IPhasedArrayTechnology PhasedArrayTechnology { get; }

        ITfmTechnology TfmTechnology { get; }

        IDebugMenuPlaybackCommand DebugMenuPlaybackCommand { get; }

        /// <summary>
        /// Receives a map from each DigitalInputCommand to the action that command should trigger.
        /// </summary>
        void UpdateDigitalInputActions(System.Collections.Generic.Dictionary<DigitalInputCommand, System.Action> actions);
    }
}
