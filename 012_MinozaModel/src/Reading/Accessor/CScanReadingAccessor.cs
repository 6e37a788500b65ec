/*
 * Base for accessors that read C-scan samples of one fixed reading type from a data accessor. The
 * constructor subscribes to the accessor's new-data event, and each notification is turned into a
 * ReadingSourceChanged event. Disposal removes that subscription.
 */
using BaseUtil.Net.Extensions;
using Minoza.BusinessCore.Pipeline;

namespace Minoza.Model.Reading.Accessor
{
    internal abstract class CScanReadingAccessor : ReadingAccessor
    {
        readonly UltrasoundTechnology.ICScanDataAccessor _cScanDataAccessor;
        readonly ReadingType _readingType;

        public UltrasoundTechnology.CScanData CScan
        {
            // Builds a new identifier and queries the data accessor on every get; nothing is
            // cached between calls.
            get { return _cScanDataAccessor.GetCScanSample(new CScanDataIdentifier(_readingType)); }
        }

        protected CScanReadingAccessor(UltrasoundTechnology.ICScanDataAccessor cscanDataAccessor, ReadingType readingType)
        {
            // Checked before the event subscription below, which would otherwise dereference the
            // accessor.
            cscanDataAccessor.ThrowIfNull(nameof(cscanDataAccessor));

            _readingType = readingType;
            _cScanDataAccessor = cscanDataAccessor;
            _cScanDataAccessor.NewCScanDataAvailable += OnNewCScanDataAvailable;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Done only when disposing is true; as long as the handler stays attached, the
                // data accessor keeps this object reachable and keeps calling into it.
                _cScanDataAccessor.NewCScanDataAvailable -= OnNewCScanDataAvailable;
            }
            base.Dispose(disposing);
        }

        void OnNewCScanDataAvailable()
        {
            OnSourceChanged();
        }
    }
}
