/*
 * Base for accessors that present a list of business values against an axis. The axis start and
 * range feed a RatioConverter, and that converter backs the RatioOfAxisValues view over the same
 * values. A subclass defines what AbsoluteValues holds. UpdateAxis changes the mapping in place,
 * so views already handed out follow the new axis.
 */
namespace Minoza.Model.Layout.Data
{
    using System.Collections.Generic;
    using BaseUtil.Net.Data;
    using Minoza.Model.Tool;
    using Minoza.Model.Tool.Converter;

    internal abstract class BaseBusinessAccessor
    {
        private float _businessAxisStart;

        private readonly RatioConverter _ratioOfAxisConverter;

        public abstract IReadOnlyList<float> AbsoluteValues { get; }

        public IReadOnlyList<float> RatioOfAxisValues { get; }

        protected BaseBusinessAccessor(IReadOnlyList<float> businessValues, IReadOnlyAxis businessAxis)
        {
            _businessAxisStart = (float) businessAxis.Start;
            _ratioOfAxisConverter = new RatioConverter();
            _ratioOfAxisConverter.SetConversionRange(_businessAxisStart, (float) businessAxis.Range);
            RatioOfAxisValues = new ConvertibleReadonlyList<float, float>(businessValues, _ratioOfAxisConverter.Convert);
        }

        public float GetRelativeValue(int index)
        {
            // Example: with axis start 10 and a value of 25, the result is 15.
            return AbsoluteValues[index] - _businessAxisStart;
        }

        public void UpdateAxis(IReadOnlyAxis businessAxis)
        {
            _businessAxisStart = (float) businessAxis.Start;
            // The converter object is kept and only its range is changed, so RatioOfAxisValues
            // keeps pointing at the same list.
            _ratioOfAxisConverter.SetConversionRange(_businessAxisStart, (float) businessAxis.Range);
        }
    }
}
