using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Tool
{
    /// <summary>
    /// Indicates whether this object is read-only.
    /// </summary>
    public interface IReadOnly
    {
        /// <summary>
        /// Whether this object is read-only.
        /// </summary>
        IValueProperty<bool> IsReadOnly { get; }
    }
}
