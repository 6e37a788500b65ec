/*
 * Six read-only boolean flags; a status line exposes one set per entry of its DataStatuses list.
 */
namespace Minoza.Model.Layout.Data
{
    public interface IDataStatus
    {
        bool IsDetected { get; }
        bool IsSaturated { get; }
        bool IsSynchronized { get; }
        bool IsOutOfRange { get; }
        bool IsMissed { get; }
        bool IsCleared { get; }
    }
}
