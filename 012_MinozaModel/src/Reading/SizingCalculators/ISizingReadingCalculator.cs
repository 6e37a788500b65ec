/*
 * Disposable calculator fed a position reading and a C-scan amplitude percent; it exposes the
 * resulting value and status.
 */
using System;

namespace Minoza.Model.Reading.SizingCalculators
{
    public interface ISizingReadingCalculator : IDisposable
    {
        ReadingStatus ReadingStatus { get; }

        double ReadingValue { get; }

        void Calculate(double positionReadingValue, double cscanAmplitudePercent);
    }
}
