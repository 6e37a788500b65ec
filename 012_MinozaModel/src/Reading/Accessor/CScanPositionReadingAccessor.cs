/*
 * Reports a C-scan position sample with its status. For DaCodPos readings built with both a
 * specimen and a context selector, it corrects the sample using the absolute beam scan offset and
 * the pipe's outer radius. The correction applies only when the offset is non-zero and the sample
 * exceeds the pipe thickness divided by 1000. In every other case the raw sample is returned.
 */
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;
using System;
using BaseUtil.Net.Value;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanPositionReadingAccessor : CScanReadingAccessor
    {
        private readonly IObservableValue<ISpecimen> _specimenValue;
        private readonly IContextSelector _contextSelector;
        /// <summary>
        /// Fixed at construction: true only for DaCodPos with both optional dependencies present,
        /// so other reading types never dereference the specimen or the context selector.
        /// </summary>
        private readonly bool _isDaCodReading;

        internal CScanPositionReadingAccessor(
            Model.UltrasoundTechnology.ICScanDataAccessor cscanDataAccessor,
            ReadingType readingType,
            IObservableValue<ISpecimen> specimenValue = null,
            IContextSelector contextSelector = null)
            : base(cscanDataAccessor, readingType)
        {
            _specimenValue = specimenValue;
            _contextSelector = contextSelector;
            _isDaCodReading = readingType == ReadingType.DaCodPos
                && _specimenValue != null
                && _contextSelector != null;
        }

        public override ReadingValue GetReadingValue()
        {
            return new ReadingValue
            {
                Status = CScan.Status,
                Value = AdjustCScanValueIfNeeded(CScan.Value),                
                BackgroundColor = UltrasoundColors.Transparent
            };
        }

        private double AdjustCScanValueIfNeeded(float readingValue)
        {
            if (!_isDaCodReading)
            {
                return readingValue;
            }

            var scanOffsetValue = Math.Abs(_contextSelector.Contexts.Value.BeamPositioning.ScanOffset);
            var pipe = _specimenValue.Value;

            // The thickness is divided by 1000 before comparing, e.g. thickness 20 gives 0.02, so
            // a reading of 0.09 qualifies.
            if (!Comparison.AreApproximatelyEqual(scanOffsetValue, 0) && readingValue > pipe.Pipe.Thickness.Value / 1000.0)
            {
                var extOut = pipe.Pipe.OuterRadius.Value / 1000.0;
                // Divides the distance below the outer radius by the cosine of offset/radius:
                // radius 100 gives 0.1; reading 0.09 with offset 0.01 gives angle 0.1 rad, cos ≈
                // 0.995, result 0.1 − 0.01/0.995 ≈ 0.08995.
                return extOut - (extOut - readingValue) / Math.Cos(scanOffsetValue / extOut);
            }
            return readingValue;
        }
    }
}
