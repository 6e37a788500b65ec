namespace Minoza.Model.Layout
{
    /// <summary>
    /// A closed outline of a two-dimensional view.
    /// </summary>
    public sealed class TwoDimensionalPolygon
    {
    }
}
