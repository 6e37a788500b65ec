/*
 * Describes a plate part by bounded thickness, length and width, plus weld and counterbore data
 * each paired with an observable presence flag.
 */
using System.Collections.Generic;
using BaseUtil.Net.Value;

namespace Minoza.BusinessCore.Specimen
{
    public interface IPlate : IPart
    {
        IBoundedValue<double> Thickness { get; }

        IBoundedValue<double> Length { get; }

        IBoundedValue<double> Width { get; }

        IObservableValue<bool> HasWeld { get; }
        IWeld Weld { get; }

        IObservableValue<bool> HasCounterbore { get; }
        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores { get; }
    }
}
