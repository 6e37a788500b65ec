/*
 * Declares a single check of whether an alarm index may use a given digital output.
 */
namespace Minoza.Model.Alarm
{
    public interface IDigitalOutputValidator
    {
        bool CanConfigureDigitalOutputOnAlarm(int alarmIndex, AlarmDigitalOutputType digitalOutput);
    }
}
