/*
 * Holds one data set of PointCount points, with X and Y values both as axis ratios and as absolute
 * values, per-index accessors for position and amplitude, and a display color.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.UltrasoundTechnology.Gate;
using System.Collections.Generic;

namespace Minoza.Model.Layout.Data
{
    public interface ITwoDimensionalDataSet
    {
        int Id { get; }
        int PointCount { get; }
        IReadOnlyList<float> RatioOfXAxisValues { get; }
        IReadOnlyList<float> RatioOfYAxisValues { get; }
        IReadOnlyList<float> AbsoluteXValues { get; }
        IReadOnlyList<float> AbsoluteYValues { get; }
        float RelativeXPositionAt(int index);
        float RelativeYPositionAt(int index);
        float AmplitudeAt(int index);
        Color DisplayColor { get; }
    }
}
