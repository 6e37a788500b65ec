using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Alarm testing conditions.</summary>
    public class AlarmCondition
    {
        /// <summary>Gets gate amplitude condition.</summary>
        public GateAmplitudeCondition GateAmplitudeCondition { get; }

        /// <summary>Gets thickness condition.</summary>
        public ThicknessCondition ThicknessCondition { get; }

        /// <summary>Initializes a new instance of the <see cref="AlarmCondition"/> class.</summary>
        /// <param name="gateAmplitudeCond">Gate amplitude condition.</param>
        /// <param name="thicknessCond">Thickness condition.</param>
        private AlarmCondition(
            GateAmplitudeCondition gateAmplitudeCond,
            ThicknessCondition thicknessCond)
        {
            // A condition holds either a gate amplitude part or a thickness part, and the
            // factories leave the other one null.
            GateAmplitudeCondition = gateAmplitudeCond;
            ThicknessCondition = thicknessCond;
        }

        /// <summary>Builds an alarm condition of gate amplitude.</summary>
        /// <param name="gateId">The gate identifier.</param>
        /// <param name="limitType">The limit type.</param>
        /// <returns>Alarm condition.</returns>
        public static AlarmCondition OfGateAmplitudeOnAlarmLevel(
            uint gateId,
            LimitType limitType)
        {
            // The amplitude alarm always tests the Signaled state. No factory here builds a
            // NotSignaled condition.
            GateAmplitudeCondition gateAmplitudeCondition = new GateAmplitudeCondition(
                gateId,
                GateSignalState.Signaled,
                limitType
            );

            // The thickness part is null, so readers must check which part is set before they use
            // it.
            return new AlarmCondition(gateAmplitudeCondition, null);
        }

        /// <summary>Builds an alarm condition of gate position.</summary>
        /// <param name="gateId">The gate identifier.</param>
        /// <param name="limitInMeter">The limit in meter.</param>
        /// <param name="limitType">The limit type.</param>
        /// <param name="eventType">The gate event type.</param>
        /// <returns>Alarm condition.</returns>
        public static AlarmCondition OfGatePosition(
            uint gateId,
            double limitInMeter,
            LimitType limitType,
            GateEventType eventType)
        {
            // A single gate position is stored as a thickness source with no second gate. The
            // position then counts as a thickness measured from one event, and
            // GatePositionCondition is not used here.
            ThicknessSource source = new ThicknessSource(gateId,eventType,null,null);

            // The gate amplitude part is null, so this condition reads like a thickness condition
            // with a one-gate source.
            return new AlarmCondition(null, new ThicknessCondition(source,limitInMeter,limitType));
        }

        /// <summary>Builds an alarm condition of gate thickness.</summary>
        /// <param name="firstGateId">First gate identifier.</param>
        /// <param name="firstEventType">First gate event type.</param>
        /// <param name="secondGateId">Second gate identifier.</param>
        /// <param name="secondEventType">Second gate event type.</param>
        /// <param name="limit">The limit of thickness.</param>
        /// <param name="type">Type of limitation.</param>
        /// <returns>Alarm condition.</returns>
        public static AlarmCondition OfThickness(
            uint firstGateId,
            GateEventType firstEventType,
            uint secondGateId,
            GateEventType secondEventType,
            double limit,
            LimitType type)
        {
            // Both gates are set, so the thickness is the distance between the two gate events.
            // The order of the gates follows the arguments.
            ThicknessSource source = new ThicknessSource(
                firstGateId,
                firstEventType,
                secondGateId,
                secondEventType
            );

            // The limit is passed through unchecked. Zero, negative and non-finite values are
            // stored as they are.
            return new AlarmCondition(null, new ThicknessCondition(source, limit,type));
        }
    }
}
