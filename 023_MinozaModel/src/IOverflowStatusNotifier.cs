using Minoza.DataComponent;

namespace Minoza.Model
{
    /// <summary>
    /// Raises an overflow status change tagged with a source string.
    /// </summary>
    public interface IOverflowStatusNotifier
    {
        void RaiseOverflowStatusChanged(OverflowStatus status, string source);
    }
}
