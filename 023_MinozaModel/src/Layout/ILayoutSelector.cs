namespace Minoza.Model.Layout
{
    /// <summary>
    /// Chooses the layout shown among the available ones.
    /// </summary>
    public interface ILayoutSelector
    {
    }
}
