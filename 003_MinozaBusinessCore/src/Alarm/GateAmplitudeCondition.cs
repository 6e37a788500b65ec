namespace Minoza.BusinessCore.Alarm
{
    /// <summary>Condition by gate amplitude.</summary>
    public class GateAmplitudeCondition
    {
        /// <summary>Gets the gate ID.</summary>
        public uint GateID { get; }

        /// <summary>Gets signal state condition.</summary>
        public GateSignalState SignalState { get; }

        /// <summary>Gets limit type.</summary>
        public LimitType LimitType { get; }

        /// <summary>Initializes a new instance of the <see cref="GateAmplitudeCondition"/> class.</summary>
        /// <param name="gateId">The gate identifier.</param>
        /// <param name="signalState">State of reaching amplitude threshold.</param>
        /// <param name="limitType">The limit type.</param>
        internal GateAmplitudeCondition(uint gateId, GateSignalState signalState, LimitType limitType)
        {
            // Values are stored without checks, and instances can only be built inside this
            // assembly, through the AlarmCondition factories.
            GateID = gateId;
            SignalState = signalState;
            LimitType = limitType;
        }
    }
}
