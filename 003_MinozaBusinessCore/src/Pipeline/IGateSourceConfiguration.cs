/*
 * Describes where a gate's data comes from: its gate id and data type, an optional event type, and
 * an optional source gate with its own event type. Of all the members, only the minimum and
 * maximum thickness in millimeters can be set.
 */
using Minoza.DataComponent;
using Minoza.Model.Data;

namespace Minoza.BusinessCore.Pipeline
{
    public interface IGateSourceConfiguration
    {
        ushort GateId { get; }

        DataType GateDataType { get; }

        GateEventType? GateEventType { get; }

        ushort? SourceGateId { get; }

        GateEventType? SourceGateEventType { get; }

        double? MinimumThicknessInMillimeters { get; set; }

        double? MaximumThicknessInMillimeters { get; set; }
    }
}
