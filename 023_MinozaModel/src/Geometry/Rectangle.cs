/*
 * An immutable rectangle built from four edge values, which need not be in any order.
 */
using System;

namespace Minoza.Model.Geometry
{
    public class Rectangle : IReadonlyRectangle
    {
        public double Left { get; }
        public double Right { get; }
        public double Top { get; }
        public double Bottom { get; }
        /// <summary>
        /// Abs keeps Width and Height non-negative whichever edge is larger, e.g. top 4 and bottom
        /// 10 give Height 6, as do top 10 and bottom 4.
        /// </summary>
        public double Width => Math.Abs(Right - Left);
        public double Height => Math.Abs(Top - Bottom);

        /// <summary>
        /// The arguments come in left, top, right, bottom order, not the order the properties are
        /// declared in.
        /// </summary>
        public Rectangle(double left, double top, double right, double bottom)
        {
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
        }
    }
}
