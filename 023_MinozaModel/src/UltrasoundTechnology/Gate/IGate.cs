namespace Minoza.Model.UltrasoundTechnology.Gate
{
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// Holds the definition of a gate.
    /// </summary>
    public interface IGate
    {
        /// <summary>
        /// Gets the ID of the gate.
        /// </summary>
        uint ID
        {
            // ToString builds its text from this ID.
            get;
        }

        /// <summary>
        /// Gets the enabled state of the gate.
        /// </summary>
        IValueProperty<bool> IsEnabled
        {
            // The enabled state is an observable property, so code that watches the gate is told
            // when it changes, not only when the gate is read.
            get;
        }

        /// <summary>
        /// Gets the start of the gate.
        /// </summary>
        INumericProperty<double> Start
        {
            // Start and Width describe the range, so the end is Start plus Width; for example, a
            // start of 12 and a width of 8 end at 20.
            get;
        }

        /// <summary>
        /// Gets the width of the gate.
        /// </summary>
        INumericProperty<double> Width
        {
            // The width adds to Start; it is not an absolute end position.
            get;
        }

        /// <summary>
        /// Gets the threshold percentage of the gate.
        /// </summary>
        INumericProperty<double> Threshold
        {
            // Threshold is a percentage and not an absolute amplitude.
            get;
        }

        /// <summary>
        /// Gets the event type of the gate.
        /// </summary>
        IChoiceProperty<GateEventType> EventType
        {
            get;
        }

        /// <summary>
        /// Gets the peak type of the gate.
        /// </summary>
        IChoiceProperty<GatePeakType> PeakType
        {
            get;
        }

        /// <summary>
        /// Gets the signal polarity of the gate.
        /// </summary>
        IChoiceProperty<GateSignalPolarity> SignalPolarity
        {
            get;
        }

        /// <summary>
        /// Gets the configuration type of the gate.
        /// </summary>
        IChoiceProperty<GateConfigurationType> ConfigurationType
        {
            get;
        }

        /// <summary>
        /// Gets the synchronization type of the gate.
        /// </summary>
        IChoiceProperty<GateSynchronizationType> SynchronizationType
        {
            get;
        }

        /// <summary>
        /// Gets a value indicating if the gate is currently being edited.
        /// The state can be set to "Editing" by using the data editor.
        /// Once set to "Editing", the state is switched to "Edited" when the data editor is released.
        /// </summary>
        IValueProperty<bool> IsEditing
        {
            // Editing becomes Edited only when the data editor is released, so an editor that is
            // never released leaves the gate in the Editing state.
            get;
        }

        /// <summary>
        /// Gets amplitude data size in bytes from the hardware gate.
        /// </summary>
        uint AmplitudeDataSize
        {
            // The size is in bytes and comes from the hardware gate, so it cannot be set through
            // this interface.
            get;
        }

        /// <summary>
        /// Returns a string from the gate ID of this instance.
        /// </summary>
        /// <returns>A string containing the gate ID of this instance.</returns>
        string ToString();
    }
}
