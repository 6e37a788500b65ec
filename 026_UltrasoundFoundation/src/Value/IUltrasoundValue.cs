/*
 * Describes an observable value that also exposes read-only path and angle correction beside the
 * value and unit it inherits.
 */
using System.ComponentModel;
using BaseUtil.Net.Value;
using System;

namespace UltrasoundFoundation.Value
{
    [Obsolete("A standard IObservableValue should be used coupled with a UltrasoundUnitConverter", false)]
    public interface IUltrasoundValue<T> : IObservableValue<T>, INotifyPropertyChanged
    {
        PathCorrectionType PathCorrection { get; }
        AngleCorrectionType AngleCorrection { get; }
    }
}
