/*
 * Holds the reference and measure positions for the scan and index axes. IsEmpty reports whether
 * all four are exactly zero.
 */
using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.Reading.Accessor
{
    internal class ScanIndexZoneParams
    {
        public INumericProperty<double> ScanReferencePosition { get; }
        public INumericProperty<double> ScanMeasurePosition { get; }
        public INumericProperty<double> IndexReferencePosition { get; }
        public INumericProperty<double> IndexMeasurePosition { get; }

        public ScanIndexZoneParams(INumericProperty<double> scanReference, INumericProperty<double> scanMeasure, INumericProperty<double> indexReference, INumericProperty<double> indexMeasure)
        {
            ScanReferencePosition = scanReference;
            ScanMeasurePosition = scanMeasure;
            IndexReferencePosition = indexReference;
            IndexMeasurePosition = indexMeasure;
        }

        public bool IsEmpty()
        {
            // This is an exact comparison with no tolerance. Any nonzero value, however small,
            // makes the set non-empty.
            return ScanReferencePosition.Value.Equals(0.0)
                    && ScanMeasurePosition.Value.Equals(0.0)
                    && IndexReferencePosition.Value.Equals(0.0)
                    && IndexMeasurePosition.Value.Equals(0.0);
        }
    }
}
