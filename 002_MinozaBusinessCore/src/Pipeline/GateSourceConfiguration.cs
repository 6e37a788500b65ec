/*
 * Describes where a gate's data comes from: the gate, its data type and event, optional minimum
 * and maximum thickness, and an optional source gate and source event.
 */
using Minoza.Model.Data;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Pipeline
{
    public class GateSourceConfiguration : IGateSourceConfiguration
    {
        public ushort GateId { get; set; }
        public DataType GateDataType { get; set; }
        public GateEventType? GateEventType { get; set; }
        public double? MinimumThicknessInMillimeters { get; set; }
        public double? MaximumThicknessInMillimeters { get; set; }
        public ushort? SourceGateId { get; set; }
        public GateEventType? SourceGateEventType { get; set; }

        public void Reset()
        {
            // Restores amplitude data and sets every nullable setting back to null; GateId is
            // kept, so the object still names its gate.
            GateDataType = DataType.Amplitude;
            GateEventType = default;
            SourceGateId = default;
            SourceGateEventType = default;
            MaximumThicknessInMillimeters = default;
            MinimumThicknessInMillimeters = default;
        }
    }
}
