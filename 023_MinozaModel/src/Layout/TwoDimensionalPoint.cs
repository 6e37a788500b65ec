namespace Minoza.Model.Layout
{
    /// <summary>
    /// A point of a two-dimensional view.
    /// </summary>
    public struct TwoDimensionalPoint
    {
        public TwoDimensionalPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }
}
