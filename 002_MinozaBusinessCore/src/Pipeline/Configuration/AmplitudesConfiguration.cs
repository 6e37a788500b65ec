/*
 * Immutable holder for one RectificationType value, set once through the constructor.
 */
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline.Configuration
{
    public class AmplitudesConfiguration
    {
        public RectificationType RectificationMode { get; }

        public AmplitudesConfiguration(RectificationType rectificationMode)
        {
            RectificationMode = rectificationMode;
        }
    }
}
