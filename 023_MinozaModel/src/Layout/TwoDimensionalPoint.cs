namespace Minoza.Model.Layout
{
    /// <summary>
    /// A point of a two-dimensional view.
    /// </summary>
    public sealed class TwoDimensionalPoint
    {
    }
}
