/*
 * Describes where a gate's data comes from: the gate id, the data type, an optional event type,
 * optional thickness limits and an optional source gate.
 */
using Minoza.Model.Data;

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

        /// <summary>
        /// Clears everything except GateId; the data type goes to its zero value and every optional
        /// setting goes to null.
        /// </summary>
        public void Reset()
        {
            GateDataType = 0;
            GateEventType = null;
            SourceGateId = null;
            SourceGateEventType = null;
            MaximumThicknessInMillimeters = null;
            MinimumThicknessInMillimeters = null;
        }
    }
}
