namespace Minoza.Model.Layout
{
    /// <summary>
    /// A line drawn over a view to mark a position.
    /// </summary>
    public interface ILineIndicator
    {
    }
}
