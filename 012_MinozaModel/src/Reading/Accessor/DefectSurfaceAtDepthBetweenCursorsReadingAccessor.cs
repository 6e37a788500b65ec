/*
 * Computes a defect surface from the current C-scan sample and the reference and measure positions
 * of a scan cursor pair. The specimen performs the calculation. ReadingSourceChanged is raised
 * both when new C-scan data arrives and when the pair's delta property changes. Disposal
 * unsubscribes from the pair and disposes it.
 */
using System.ComponentModel;
using Minoza.Model.Position;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Reading.Accessor
{
    internal class DefectSurfaceAtDepthBetweenCursorsReadingAccessor : CScanReadingAccessor
    {
        private readonly IInternalSpecimen _specimen;
        /// <summary>
        /// Set to null once disposed, so a repeated Dispose call skips the cleanup.
        /// </summary>
        private SimpleDeltaCursorPositionPair _scanDelta;

        public DefectSurfaceAtDepthBetweenCursorsReadingAccessor(IInternalSpecimen specimen, ICScanDataAccessor cScanDataAccessor, SimpleDeltaCursorPositionPair scanDelta)
            : base(cScanDataAccessor, ReadingType.DefectSurfaceAtDepthBetweenCursors)
        {
            _specimen = specimen;
            _scanDelta = scanDelta;
            _scanDelta.Delta.PropertyChanged += OnCursorsChanged;
        }

        /// <summary>
        /// There is no property-name filter here, so every change on Delta raises
        /// ReadingSourceChanged.
        /// </summary>
        private void OnCursorsChanged(object sender, PropertyChangedEventArgs e)
        {
            OnSourceChanged();
        }

        public override ReadingValue GetReadingValue()
        {
            var value = _specimen.GetDefectSurfaceAtDepthBetweenCursors(CScan.Value, _scanDelta.Reference, _scanDelta.Measure);
            // BackgroundColor is not set, so it keeps its default value.
            return new ReadingValue { Value = value, Status = CScan.Status };
        }

        protected override void Dispose(bool disposing)
        {
            // Runs whether disposing is true or false.
            if (_scanDelta != null)
            {
                _scanDelta.Delta.PropertyChanged -= OnCursorsChanged;
                _scanDelta.Dispose();
                _scanDelta = null;
            }
            base.Dispose(disposing);
        }
    }
}
