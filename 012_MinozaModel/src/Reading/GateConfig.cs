/*
 * Holds the settings for one gate that a reading samples: which gate, the event, the peak choice
 * and the signal polarity. The gate is fixed once the value is built, while the other settings
 * stay settable.
 */
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Reading
{
    internal struct GateConfig
    {
        public GateEventType EventType { get; set; }

        public GatePeakType PeakType { get; set; }

        public GateID GateId { get; }

        public GateSignalPolarity GateSignalPolarity { get; set; }

        /// <summary>
        /// Giving only the gate yields a crossing event, highest peak and absolute polarity.
        /// </summary>
        internal GateConfig(
            GateID gateId,
            GateEventType eventType = GateEventType.Crossing,
            GatePeakType peakType = GatePeakType.Highest,
            GateSignalPolarity gateSignalPolarity = GateSignalPolarity.Absolute)
        {
            GateId = gateId;
            EventType = eventType;
            PeakType = peakType;
            GateSignalPolarity = gateSignalPolarity;
        }
    }
}
