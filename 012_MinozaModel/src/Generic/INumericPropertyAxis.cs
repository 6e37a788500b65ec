/*
 * Has the same Start, End and Range shape as IBoundedValueAxis, but uses numeric presentation
 * properties.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Generic
{
    internal interface INumericPropertyAxis
    {
        event Action<Object> Changed;

        INumericProperty<Double> Start { get; }

        INumericProperty<Double> End { get; }

        INumericProperty<Double> Range { get; }
    }
}
