/*
 * Immutable selection of one gate for export: which gate, which event on it and which data type,
 * all fixed in the constructor.
 */
namespace Minoza.Model.File.Export
{
    using Data;
    using UltrasoundTechnology.Gate;

    public class GateSettings
    {
        public GateID GateId { get; }
        public GateEventType EventType { get; }
        public DataType DataType { get; }

        public GateSettings(GateID gateId, GateEventType eventType, DataType dataType)
        {
            GateId = gateId;
            EventType = eventType;
            DataType = dataType;
        }
    }
}
