namespace Minoza.Model.Layout
{
    /// <summary>
    /// A segment of a two-dimensional view.
    /// </summary>
    public sealed class TwoDimensionalSegment
    {
    }
}
