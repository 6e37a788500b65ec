/*
 * Groups a context group's gains (total, acquisition, soft, reference and adjustment) as bounded
 * values. It also holds a flag telling whether a reference gain exists, plus a DeltaVt setter.
 */
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore
{
    public interface IGroupGain
    {
        IBoundedValue<double> TotalGain { get; }

        IBoundedValue<double> AcquisitionGain { get; }

        IBoundedValue<double> SoftGain { get; }

        IBoundedValue<double> ReferenceGain { get; }

        IObservableValue<bool> HasAReferenceGain { get; }

        IBoundedValue<double> AdjustmentGain { get; }

        void SetDeltaVt(double deltaVt);
    }
}
