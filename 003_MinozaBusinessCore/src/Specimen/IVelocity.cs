/*
 * Velocity setting made of an observable source material velocity, a custom flag, a bounded
 * offset, a bounded total and a wave type, with Reset.
 */
using BaseUtil.Net.Value;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Specimen
{
    public interface IVelocity
    {
        void Reset();
        IObservableValue<double> SourceMaterialVelocity { get; }
        IObservableValue<bool> IsCustomVelocity { get; }
        IBoundedValue<double> Offset { get; }
        IBoundedValue<double> TotalVelocity { get; }
        IObservableValue<WaveType> WaveType { get; }
    }
}
