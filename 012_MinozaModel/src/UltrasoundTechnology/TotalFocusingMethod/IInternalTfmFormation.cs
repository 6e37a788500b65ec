/*
 * Extends the TFM formation with its current context and its source computation zone. It also
 * accepts the updater that tells whether the gain can be adjusted automatically.
 */
using Minoza.BusinessCore.FullMatrixCapture;

namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    internal interface IInternalTfmFormation : ITotalFocusingMethodFormation
    {
        ITotalFocusingMethodContext CurrentContext { get; }

        ITotalFocusingMethodComputationZone SourceComputationZone { get; }

        void SetTfmCanAutoAdjustGainUpdater(ITfmCanAutoAdjustGainUpdater updater);
    }
}
