/*
 * Flat part with a bounded thickness, length and width. It has an optional weld and optional
 * corner-keyed counterbores, each switched on by an observable flag.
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

        IReadOnlyDictionary<CounterboreType, ICounterbore> Counterbores {get; }
    }
}
