/*
 * An axis whose start and range can be bound to numeric properties and unbound together; it is
 * disposable.
 */
using BaseUtil.Net.Value.Presentation;
using System;

namespace Minoza.Model.Layout.Axes
{
    internal interface IInternalAxis : IAxis, IDisposable
    {
        void BindStart(INumericProperty<Double> start);
        void BindRange(INumericProperty<Double> range);
        void BindAll(INumericProperty<Double> start, INumericProperty<Double> range);
        void UnbindAll();
    }
}
