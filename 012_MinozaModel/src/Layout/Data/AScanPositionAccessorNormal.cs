using System.Collections.Generic;
using BaseUtil.Net.Data;
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Extensions;
using Minoza.Model.Tool;
using Minoza.Model.Tool.Converter;

namespace Minoza.Model.Layout.Data
{
    /// <summary>
    /// AScan positions accessor without projection: positions are taken as ratios of the A-scan's
    /// own axis for its correction level.
    /// </summary>
    internal sealed class AScanPositionAccessorNormal : IUpdatableAScanPositionAccessor
    {
        private readonly ConvertibleReadonlyList<float, float> _relativeValues;
        private readonly RatioConverter _ratioConverter;

        public IReadOnlyList<float> AbsoluteValues { get; }

        public IReadOnlyList<float> RelativeValues => _relativeValues;

        public AScanPositionAccessorNormal(IReadOnlyList<float> absoluteValues, IAScan businessAScan)
        {
            AbsoluteValues = absoluteValues;
            _relativeValues = new ConvertibleReadonlyList<float, float>(AbsoluteValues, ConvertToRatio);
            _ratioConverter = new RatioConverter();
            UpdateSource(businessAScan);
        }

        /// <summary>
        /// Takes the conversion range from the axis of the new A-scan.
        /// </summary>
        public void UpdateSource(IAScan businessAScan)
        {
            IReadOnlyAxis axis = businessAScan.GetAxisFromCorrectionLevel();
            _ratioConverter.SetConversionRange((float)axis.Start, (float)axis.Range);
        }

        public float ConvertToRatio(float value)
        {
            return _ratioConverter.Convert(value);
        }

        public void Dispose()
        {
        }
    }
}
