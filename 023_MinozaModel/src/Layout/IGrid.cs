namespace Minoza.Model.Layout
{
    /// <summary>
    /// The grid drawn over a view.
    /// </summary>
    public interface IGrid
    {
    }
}
