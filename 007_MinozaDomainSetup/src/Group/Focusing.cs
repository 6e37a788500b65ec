/*
 * Focusing mode, distance and angle, each nullable so unset values stay null.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class Focusing
    {
        public FocusingMode? mode { get; set; }
        public double? distance { get; set; }
        public double? angle { get; set; }
    }
}
