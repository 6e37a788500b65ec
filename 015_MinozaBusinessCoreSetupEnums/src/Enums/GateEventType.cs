/*
 * Chooses whether a gate event is a crossing or a peak.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum GateEventType
    {
        Crossing,
        Peak
    }
}
