/*
 * An axis of Start, End and Range bounded doubles, with a Changed event that passes one Object
 * argument.
 */
using BaseUtil.Net.Value;
using System;

namespace Minoza.Model.Generic
{
    internal interface IBoundedValueAxis
    {
        event Action<Object> Changed;

        IBoundedValue<Double> Start { get; }

        IBoundedValue<Double> End { get; }

        IBoundedValue<Double> Range { get; }
    }
}
