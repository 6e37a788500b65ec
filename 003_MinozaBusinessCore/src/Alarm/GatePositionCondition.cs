using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Condition by gate position.</summary>
    public class GatePositionCondition
    {
        /// <summary>Gets the gate ID.</summary>
        public uint GateID { get; }

        /// <summary>Gets the event type.</summary>
        public GateEventType EventType { get; }

        /// <summary>Gets gate position limit.</summary>
        public double Limit { get; }

        /// <summary>Gets limit type.</summary>
        public LimitType LimitType { get; }

        /// <summary>Initializes a new instance of the <see cref="GatePositionCondition"/> class.</summary>
        /// <param name="gateId">The gate identifier.</param>
        /// <param name="eventType">The gate event type.</param>
        /// <param name="limit">The gate position limit.</param>
        /// <param name="limitType">The limit type.</param>
        internal GatePositionCondition(
            uint gateId,
            GateEventType eventType,
            double limit,
            LimitType limitType)
        {
            // Values are stored without checks. No factory in AlarmCondition builds this type,
            // because gate position alarms use ThicknessCondition.
            GateID = gateId;
            EventType = eventType;
            Limit = limit;
            LimitType = limitType;
        }
    }
}
