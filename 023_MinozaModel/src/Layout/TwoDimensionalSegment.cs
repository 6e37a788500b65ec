namespace Minoza.Model.Layout
{
    /// <summary>
    /// A segment of a two-dimensional view.
    /// </summary>
    public sealed class TwoDimensionalSegment
    {
        public TwoDimensionalPoint Start { get; set; }

        public TwoDimensionalPoint End { get; set; }
    }
}
