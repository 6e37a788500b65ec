
/*
 * Offers exactly two encoder types, Quad and ClockDirection, in a new array on each call.
 */
using Minoza.Model.Inspection.Encoder;

namespace Minoza.BusinessCore.Capabilities
{
    public class EncoderCapabilities
    {
        public static EncoderType[] GetAvailableEncoderTypes()
        {
            return new[] { EncoderType.Quad, EncoderType.ClockDirection };
        }
    }
}
