/*
 * Describes a value axis by observable start, range and end, and converts between values on the
 * axis and ratios along it, in both directions.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using System;

namespace Minoza.Model.Layout.Axes
{
    public interface IAxis
    {
        INumericProperty<double> Start { get; }
        INumericProperty<double> Range { get; }
        INumericProperty<double> End { get; }
        AxisType Type { get; }

        bool IsValueInAxis(double value);

        double ConvertValueToRatio(double position);
        double ConvertRatioToValue(double ratio);
    }
}
