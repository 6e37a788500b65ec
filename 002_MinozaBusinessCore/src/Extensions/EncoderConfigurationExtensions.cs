/*
 * Checks whether an encoder configuration is usable: a null configuration is invalid, and a
 * non-null one is valid only when both its DataArea and its Encoding are set.
 */
using Minoza.BusinessCore.Pipeline;

namespace Minoza.BusinessCore.Extensions
{
    internal static class EncoderConfigurationExtensions
    {
        public static bool IsValid(this EncoderConfiguration encoderConfiguration)
        {
            if (encoderConfiguration == null)
            {
                return false;
            }

            return encoderConfiguration.DataArea != null && encoderConfiguration.Encoding != null;
        }
    }
}
