/*
 * Describes one gate used as a data source, optionally tied to a source gate and event type, with
 * only the millimetre thickness bounds settable.
 */
namespace Minoza.BusinessCore.Pipeline
{
    using Minoza.Model.Data;
    using Minoza.Model.UltrasoundTechnology.Gate;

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
