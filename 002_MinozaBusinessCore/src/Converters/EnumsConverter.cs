using BaseUtil.Net;

namespace Minoza.BusinessCore.Converters
{
    /// <summary>
    /// Conversions between the data component's enums and the model's. The data component knows
    /// more gate events than the model, so only the events both share are mapped.
    /// </summary>
    internal static class EnumsConverter
    {
        public static BidirectionalDictionary<DataComponent.GateEventType, Model.UltrasoundTechnology.Gate.GateEventType> GateEventTypeConverter { get; } =
            new BidirectionalEnumDictionaryBuilder<DataComponent.GateEventType, Model.UltrasoundTechnology.Gate.GateEventType>().
            Add(DataComponent.GateEventType.Crossing, Model.UltrasoundTechnology.Gate.GateEventType.Crossing).
            Add(DataComponent.GateEventType.Peak, Model.UltrasoundTechnology.Gate.GateEventType.Peak).
            BuildBidirectionalDictionary();
    }
}
