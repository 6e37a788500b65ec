/*
 * Choices for the digital output an alarm drives; None is value 0, so it is the default of any
 * unset field of this type.
 */
namespace Minoza.Model.Alarm
{
    public enum AlarmDigitalOutputType
    {
        None,
        Dout1,
        Dout2,
        Dout3,
    }
}
