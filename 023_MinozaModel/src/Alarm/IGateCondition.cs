/*
 * Identifies a gate by its unsigned id and reports whether that gate is signaled.
 */
namespace Minoza.Model.Alarm
{
    public interface IGateCondition
    {
        uint GateId { get; }

        bool IsSignaled { get; }
    }
}
