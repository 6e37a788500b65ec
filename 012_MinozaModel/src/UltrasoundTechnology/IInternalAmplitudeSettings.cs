/*
 * Adds an internal setter for the reference-gain activation flag.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.UltrasoundTechnology
{
    internal interface IInternalAmplitudeSettings : IAmplitudeSettings
    {
        void SetIsReferenceGainActivated(bool value);
    }
}
