namespace Minoza.Model.Layout
{
    /// <summary>
    /// A gate drawn over a two-dimensional view.
    /// </summary>
    public interface ITwoDimensionalGate
    {
    }
}
