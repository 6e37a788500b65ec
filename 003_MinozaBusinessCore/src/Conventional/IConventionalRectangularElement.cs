/*
 * Rectangular transducer element with a fixed length and width, settable X and Y placement, a
 * solid shape, and equality comparison.
 */
using System;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalRectangularElement : IEquatable<IConventionalRectangularElement>
    {
        double Length { get; }
        double Width { get; }
        double ElementX { get; set; }
        double ElementY { get; set; }
        ITransformableSolid Shape { get; }
    }
}
