/*
 * Conditions an alarm can test: gates A, B and I, the negation of each, and the minimum or maximum
 * thickness limits.
 */
namespace Minoza.Model.Alarm
{
    public enum AlarmConditionType
    {
        GateA,
        GateB,
        GateI,
        NotGateA,
        NotGateB,
        NotGateI,
        UnderMinimumThickness,
        AboveMaximumThickness,
    }
}
