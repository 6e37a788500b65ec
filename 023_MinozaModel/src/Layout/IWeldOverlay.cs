namespace Minoza.Model.Layout
{
    /// <summary>
    /// The weld outline drawn over a view.
    /// </summary>
    public interface IWeldOverlay
    {
    }
}
