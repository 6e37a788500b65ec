/*
 * Internal view of a context: an editable DAC sizing curve, TCG setup extract and apply, and
 * resets for distance gain sizing points and the gain offset.
 */
using Minoza.BusinessCore.Calibration;
using Minoza.BusinessCore.Setup;

namespace Minoza.BusinessCore
{
    public interface IInternalContext : IContext
    {
        ISizingCurve EditableDacCurve { get; }

        SizingCurveSetup ExtractTcgSetup();

        void ApplyTcgSetup(SizingCurveSetup sizingSetup);

        void ClearDistanceGainSizingPoints();

        void ResetGainOffset();
    }
}
