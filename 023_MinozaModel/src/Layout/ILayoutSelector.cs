using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Layout
{
    /// <summary>
    /// Chooses the layout shown among the available ones.
    /// </summary>
    public interface ILayoutSelector
    {
        IReadOnlyValueProperty<ILayout> Selected { get; }
    }
}
