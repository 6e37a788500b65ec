/*
 * Receives a flag for whether TFM gain can be auto-adjusted.
 */
namespace Minoza.Model.UltrasoundTechnology
{
    internal interface ITfmCanAutoAdjustGainUpdater
    {
        void UpdateCanAutoAdjustGain(bool value);
    }
}
