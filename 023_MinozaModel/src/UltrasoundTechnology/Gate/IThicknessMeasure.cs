namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Simple structure containing thickness measure details.
    /// </summary>
    public interface IThicknessMeasure
    {
        /// <summary>
        /// Defines the gate on which readings are taken.
        /// </summary>
        GateID Gate
        {
            // A reading is defined by the gate, the event and the peak type taken together.
            get;
        }

        /// <summary>
        /// Defines the gate event on which the readings are taken.
        /// </summary>
        GateEventType Event
        {
            // The event chooses which gate event inside Gate supplies the reading.
            get;
        }

        /// <summary>
        /// Defines the peak to use in measurements.
        /// </summary>
        GatePeakType PeakType
        {
            // The peak type chooses which peak is measured within the selected event.
            get;
        }
    }
}
