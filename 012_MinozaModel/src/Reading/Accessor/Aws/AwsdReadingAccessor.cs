using System;
using BaseUtil.Net.Disposable;
using Minoza.Model.Display.Colors;


namespace Minoza.Model.Reading.Accessor.Aws
{   
    /// <summary>
    /// Reading accessor for AWS D-Mode
    /// 
    /// AWS_D_READING = AWS_Reading_A - AWS_Reading_B - AWS_Reading_C
    /// 
    /// These 3 lines corresponds to the following lines from the AWD Amplitude note
    /// 
    /// S = Path length (range) in inches
    /// T = Target path length (range) in inches
    /// SL = S + T
    /// AWS_Reading_A = 20log[SL/T]dB - (PRP dB) -(2500/(SL*SL))
    /// AWS_Reading_B = Reference gain (dB)
    /// AWS_Reading_C = 2 * (SL - 1) (dB)
    /// 
    /// AWS_D_READING = AWS_Reading_A - AWS_Reading_B - AWS_Reading_C
    /// </summary>
    internal class AwsdReadingAccessor : ReadingAccessor
    {
        private readonly IReadingAccessor _readingA;
        private readonly IReadingAccessor _readingC;
        private readonly IReadingAccessor _readingB;
        private readonly DisposableComposite _disposables;

        /// <summary>
        /// AWS D-Mode Reading Accessor constructor
        /// </summary>
        /// <param name="readingA"></param>
        /// <param name="readingB"></param>
        /// <param name="readingC"></param>
        /// <param name="disposables"></param>
        public AwsdReadingAccessor(IReadingAccessor readingA,
                                   IReadingAccessor readingB,
                                   IReadingAccessor readingC,
                                   DisposableComposite disposables)
        {
            // Only disposables is null-checked; the three readings are dereferenced without a
            // check when their handlers are attached.
            if (disposables == null)
            {
                throw new ArgumentNullException("disposables");
            }

            _readingA = readingA;
            _readingB = readingB;
            _readingC = readingC;
            _disposables = disposables;

            // Any of the three sources changing raises this accessor's own change, because the
            // difference depends on all of them.
            _readingA.ReadingSourceChanged += OnReadingSourceChanged;
            _readingC.ReadingSourceChanged += OnReadingSourceChanged;
            _readingB.ReadingSourceChanged += OnReadingSourceChanged;
        }

        public override ReadingValue GetReadingValue()
        {
            var readingA = _readingA.GetReadingValue();
            var readingB = _readingB.GetReadingValue();
            var readingC = _readingC.GetReadingValue();
            // The first of A, B and C whose status is not Normal gives the difference its status, so
            // the difference is Normal only when all three are.
            return new ReadingValue{Status = readingA.Status != ReadingStatus.Normal ? readingA.Status
                                           : readingB.Status != ReadingStatus.Normal ? readingB.Status : readingC.Status,
                                    Value = readingA.Value - readingB.Value - readingC.Value,
                                    BackgroundColor = UltrasoundColors.Transparent};
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _readingA.ReadingSourceChanged -= OnReadingSourceChanged;
                _readingC.ReadingSourceChanged -= OnReadingSourceChanged;
                _readingB.ReadingSourceChanged -= OnReadingSourceChanged;
                // The composite is disposed here, so whatever it holds is owned by this accessor
                // and ends with it.
                _disposables.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Forwards any child change as this accessor's own change, whichever child sent it.
        /// </summary>
        private void OnReadingSourceChanged(object sender, EventArgs e)
        {
            OnSourceChanged();
        }
    }
}
