/*
 * Read-only alarm condition that holds a gate condition and a nullable thickness limit type.
 */
using Minoza.Model.Tool;

namespace Minoza.Model.Alarm
{
    public interface IAlarmCondition : IReadOnly
    {
        IGateCondition GateCondition { get; }
        ThicknessLimitType? ThicknessCondition { get; }
    }
}
