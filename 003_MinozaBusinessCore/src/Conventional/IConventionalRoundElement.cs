/*
 * Round transducer element with a diameter, settable X and Y placement, a solid shape, and
 * equality comparison.
 */
using System;

namespace Minoza.BusinessCore.Conventional
{
    public interface IConventionalRoundElement : IEquatable<IConventionalRoundElement>
    {
        double Diameter { get; }
        double ElementX { get; set; }
        double ElementY { get; set; }
        ITransformableSolid Shape { get; }
    }
}
