/*
 * Gate event detection choices: a threshold crossing or a peak.
 */
namespace Minoza.BusinessCore
{
    public enum GateEventType
    {
        Crossing,
        Peak
    }
}
