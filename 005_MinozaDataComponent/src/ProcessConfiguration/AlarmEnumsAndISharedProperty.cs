/*
 * Defines how alarm conditions combine and which LEDs, alarms, buzzer or digital outputs an alarm
 * can drive. It also declares an internal value holder whose ValueChanged event passes the value
 * to handlers.
 */
namespace Minoza.DataComponent.ProcessConfiguration
{
    public enum AlarmOperator
    {
        Or,
        And,
        /// <summary>
        /// No operator: only the first condition is evaluated.
        /// </summary>
        No
    }

    public enum AlarmOutput
    {
        Led1,
        Led2,
        Led3,
        Alarm1,
        Alarm2,
        Alarm3,
        Buzzer,
        Dout1,
        Dout2,
        Dout3,
        Dout4,
        Dout5,
    }

    internal interface ISharedProperty<TValue>
    {
        TValue Value { get; set; }

        event System.Action<TValue> ValueChanged;
    }
}
