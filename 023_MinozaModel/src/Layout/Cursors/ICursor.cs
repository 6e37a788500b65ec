/*
 * Extends a line indicator with a color, a usage kind and an observable selection flag.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Cursors
{
    public interface ICursor : ILineIndicator
    {
        Color Color { get; }
        CursorUsage Usage { get; }
        IValueProperty<bool> IsSelected { get; }
    }
}
