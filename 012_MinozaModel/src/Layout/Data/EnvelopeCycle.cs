namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;
    using BaseUtil.Net.Value.Presentation;

    /// <summary>
    /// One published envelope: a single curve with one point per context, in the order of the
    /// envelope collection. The values are copied when the cycle is built, so a published cycle
    /// never changes.
    /// </summary>
    internal sealed class EnvelopeCycle : ITwoDimensionalCycle
    {
        public const int EnvelopeIdentifier = 0;

        public IReadOnlyDictionary<int, ITwoDimensionalDataSet> DataSets { get; }

        public EnvelopeCycle(EnvelopeDataSet envelope)
        {
            DataSets = new Dictionary<int, ITwoDimensionalDataSet> { { envelope.Id, envelope } };
        }
    }

    /// <summary>
    /// The envelope curve. X is the context ordinal (ratio 0 for the first context and 1 for the
    /// last one, 0.5 when there is only one); Y is the amplitude or position of each context.
    /// </summary>
    internal sealed class EnvelopeDataSet : ITwoDimensionalDataSet
    {
        private readonly float[] _absoluteXValues;
        private readonly float[] _absoluteYValues;
        private readonly float[] _ratioOfXAxisValues;
        private readonly float[] _ratioOfYAxisValues;
        private readonly float[] _amplitudes;
        private readonly float _yAxisStart;

        public int Id { get; }

        public int PointCount => _absoluteYValues.Length;

        public IReadOnlyList<float> RatioOfXAxisValues => _ratioOfXAxisValues;

        public IReadOnlyList<float> RatioOfYAxisValues => _ratioOfYAxisValues;

        public IReadOnlyList<float> AbsoluteXValues => _absoluteXValues;

        public IReadOnlyList<float> AbsoluteYValues => _absoluteYValues;

        public Color DisplayColor { get; }

        /// <param name="absoluteYValues">Y values in the unit of the vertical axis.</param>
        /// <param name="ratioOfYAxisValues">Same values as ratios of the vertical axis.</param>
        /// <param name="amplitudes">Raw values of the envelope, without percentage mode or unit conversion.</param>
        /// <param name="yAxisStart">Start of the vertical axis, used for the relative positions.</param>
        public EnvelopeDataSet(int id, Color displayColor, float[] absoluteYValues, float[] ratioOfYAxisValues, float[] amplitudes, float yAxisStart)
        {
            Id = id;
            DisplayColor = displayColor;
            _absoluteYValues = absoluteYValues;
            _ratioOfYAxisValues = ratioOfYAxisValues;
            _amplitudes = amplitudes;
            _yAxisStart = yAxisStart;

            var count = absoluteYValues.Length;
            _absoluteXValues = new float[count];
            _ratioOfXAxisValues = new float[count];
            for (var index = 0; index < count; ++index)
            {
                _absoluteXValues[index] = index;
                _ratioOfXAxisValues[index] = count == 1 ? 0.5f : (float)index / (count - 1);
            }
        }

        public float RelativeXPositionAt(int index)
        {
            return _absoluteXValues[index];
        }

        public float RelativeYPositionAt(int index)
        {
            return _absoluteYValues[index] - _yAxisStart;
        }

        public float AmplitudeAt(int index)
        {
            return _amplitudes[index];
        }
    }
}
