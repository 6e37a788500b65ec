/*
 * Position contracts: a single disposable position with its bounded value and unit converter, and
 * a disposable reference and measure pair together with their delta.
 */
using System;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Position
{
    public interface IPositionPairWithDelta : IDisposable
    {
        INumericProperty<double> Reference { get; }
        INumericProperty<double> Measure { get; }
        INumericProperty<double> Delta { get; }
    }

    public interface IPositionAccessor : IDisposable
    {
        INumericProperty<double> Position { get; }
        IBoundedValue<double> PositionValue { get; }
        IUnitConverter<double> Converter { get; }
    }
}
