/*
 * Reads the A-scan amplitude under a cursor and turns it into a reading value, with soft gain
 * applied and the percentage-mode conversion run on it. GetReadingValue takes the first A-scan
 * sample and picks one of two lookups by its position correction level. The sound-path lookup maps
 * the cursor time onto the group's A-scan window. The other maps the cursor depth onto the
 * angle-corrected depth axis. Both interpolate linearly between two neighbouring points and return
 * NotApplicable with value 0 when the cursor falls outside the data. New A-scan data raises a
 * source change, and disposal removes that handler and disposes the cursor accessor.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;
using Minoza.BusinessCore;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Math.Interpolation;

namespace Minoza.Model.Reading.Accessor
{
    internal class AScanAmplitudeToReferenceLevelReadingAccessor : NumericReadingAccessor
    {
        private readonly ICursorPositionAccessor _cursorPositionAccessor;
        private readonly IValueProperty<double> _percentMode;
        private readonly IAScanDataAccessor _aScanDataAccessor;
        private const double MillimeterToMeter = 0.001;
        /// <summary>
        /// One microsecond is 10,000 tenths of a nanosecond, the unit in which the sound-path
        /// lookup reads the A-scan window start and point resolution.
        /// </summary>
        private const double MicrosecondToTenthOfNanosecond = 10000;
        private readonly IGroup _group;
        /// <summary>
        /// Turns the soft gain from decibels into a linear amplitude factor, which multiplies
        /// sampled amplitudes in both lookups.
        /// </summary>
        private readonly UnitConverter<double> _decibelsToAmplitudeConverter= new UnitConverter<double>(UnitType.Decibel, UnitType.AmplitudeRatio);

        /// <summary>
        /// Each access asks the data accessor afresh rather than keeping a sample, so
        /// GetReadingValue always works on the latest data.
        /// </summary>
        private IReadOnlyList<AScanSamples> AScan => _aScanDataAccessor.GetAScanSample();
        private INumericProperty<double> SoftGain => _group.AmplitudeSettings.SoftGain;

        public AScanAmplitudeToReferenceLevelReadingAccessor(IAScanDataAccessor ascanDataAccessor, ICursorPositionAccessor cursorPositionAccessor, IValueProperty<double> percentMode, IGroup group) :
            base(cursorPositionAccessor.SourceProperty)
        {
            cursorPositionAccessor.ThrowIfNull(nameof(cursorPositionAccessor));
            ascanDataAccessor.ThrowIfNull(nameof(ascanDataAccessor));

            _group = group;
            _cursorPositionAccessor = cursorPositionAccessor;
            _percentMode = percentMode;
            _aScanDataAccessor = ascanDataAccessor;
            // The handler is removed again in Dispose; while subscribed, the data accessor holds a
            // reference to this instance.
            _aScanDataAccessor.NewAScanDataAvailable += OnNewAScanDataAvailable;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _aScanDataAccessor.NewAScanDataAvailable -= OnNewAScanDataAvailable;
                // The cursor accessor handed to the constructor is disposed here, so this instance
                // takes ownership of it.
                _cursorPositionAccessor.Dispose();
            }
            base.Dispose(disposing);
        }

        public override ReadingValue GetReadingValue()
        {
            // A missing sample list, or a first sample without signal points, gives NotApplicable
            // with value 0 instead of a lookup.
            if (AScan?[0].SignalPoints == null)
            {
                return new ReadingValue
                {
                    Status = ReadingStatus.NotApplicable,
                    Value = 0,
                    BackgroundColor = UltrasoundColors.Transparent
                };
            }

            var aScanPoints = AScan[0].SignalPoints;
            // Every correction level other than SoundPath takes the depth-based lookup, with the
            // cursor value scaled from millimetres to metres to match the depth axis.
            var isPositionCorrectionLevelAngleBased = aScanPoints.CorrectionLevel != UltrasoundPositionCorrectionLevel.SoundPath;
            if (isPositionCorrectionLevelAngleBased)
            {
                return GetReadingValueWithAngleCorrectedCorrectionType(aScanPoints, MillimeterToMeter);
            }
            return GetReadingValueWithSoundPathCorrectionType(aScanPoints);
        }

        private double? GetReadingDoubleWithSoundPathCorrectionType(IAScan ascan)
        {
            // Only a group exposing a phased-array conventional A-scan window can be read this
            // way; anything else yields null, which the caller reports as NotApplicable.
            var ascanWindow = (_group as IInternalGroup)?.BusinessPhasedArrayConventionalGroup?.AScanWindow;
            if (ascanWindow is null)
            {
                return null;
            }

            var pointsQuantity = ascanWindow.PointsQuantity.Value;
            // Indices are computed from the window settings, so a scan whose point count differs
            // from the window's cannot be addressed by them and is rejected.
            if (ascan.PointCount != pointsQuantity)
            {
                return null;
            }

            var ascanWindowStart = ascanWindow.ProgrammedStartInTime.Value;
            var readingValueInTenthNanosecond = _cursorPositionAccessor.Value * MicrosecondToTenthOfNanosecond;
            var ascanPointResolution = ascanWindow.PointResolutionInTenthOfNanosecond;
            // Fractional point index of the cursor. For example, a cursor at 5 µs gives 50,000;
            // with a window start of 10,000 and a resolution of 100, the index is 400.
            var readingValuesInPointsIndex = (readingValueInTenthNanosecond - ascanWindowStart) / ascanPointResolution;

            int prevPoint = (int)readingValuesInPointsIndex, nextPoint = prevPoint + 1;
            // Positions up to half a point before the first sample snap to sample 0; further out
            // there is no reading.
            if (readingValuesInPointsIndex < 0)
            {
                if (readingValuesInPointsIndex < -0.5)
                {
                    return null;
                }

                return ascan.AmplitudeAt(0);
            }
            // Positions at or past the last index, up to half a point beyond it, return the last
            // sample. For example, with 500 points, an index of 499.3 gives sample 499 and 499.6
            // gives null.
            if (readingValuesInPointsIndex >= pointsQuantity - 1)
            {
                if (readingValuesInPointsIndex > pointsQuantity - 0.5)
                {
                    return null;
                }

                return ascan.AmplitudeAt(pointsQuantity - 1);
            }

            // prevPoint is the truncated index and nextPoint the one after it. Both are valid
            // because the checks above keep the index within [0, pointsQuantity - 1).
            var prevValue = ascan.AmplitudeAt(prevPoint);
            var nextValue = ascan.AmplitudeAt(nextPoint);

            var result = Interpolate(prevPoint, prevValue, nextPoint, nextValue, readingValuesInPointsIndex);
            return result;
        }

        private ReadingValue GetReadingValueWithSoundPathCorrectionType(IAScan ascan)
        {
            var readingValue = GetReadingDoubleWithSoundPathCorrectionType(ascan);
            if (readingValue is null)
            {
                return new ReadingValue
                {
                    Status = ReadingStatus.NotApplicable,
                    Value = 0,
                    BackgroundColor = UltrasoundColors.Transparent,
                };
            }

            // Gain is applied after interpolation here and before it in the angle-corrected path;
            // because both steps are linear, the order gives the same amplitude.
            var gain = _decibelsToAmplitudeConverter.Convert(SoftGain.Value);
            var amplitude = readingValue.Value * gain;
            var healthStatus = ReadingStatus.Normal;

            amplitude = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(amplitude, _percentMode.Value);

            return new ReadingValue
            {
                Status = healthStatus,
                Value = amplitude,
                BackgroundColor = UltrasoundColors.Transparent,
            };
        }

        private ReadingValue GetReadingValueWithAngleCorrectedCorrectionType(IAScan aScanPoints, double converterValue)
        {
            // The cursor value is multiplied by converterValue (0.001 from the caller), turning
            // millimetres into metres on the angle-corrected depth axis.
            var readingValue = _cursorPositionAccessor.Value * converterValue;

            int pointCount = aScanPoints.PointCount;
            // Fraction of the axis at which the cursor lies. For example, an axis starting at 0.01
            // m with range 0.05 m and a cursor at 35 mm gives 0.5.
            var readingValuesInPointsIndex = (readingValue - aScanPoints.AngleCorrectedDepthAxis.Start) / aScanPoints.AngleCorrectedDepthAxis.Range;
            int lastPointIndex = pointCount - 1;
            // Truncation picks the lower neighbour; continuing the example with 100 points, 0.5 ×
            // 99 = 49.5 gives indices 49 and 50.
            int index1 = (int)(readingValuesInPointsIndex * lastPointIndex);
            int index2 = index1 + 1;

            // Depths one point or more before the axis start, or at or beyond the last point, are
            // NotApplicable. A cursor exactly at the axis end makes index2 exceed the last index,
            // so it is rejected too.
            if (index2 > lastPointIndex || index1 < 0)
            {
                return new ReadingValue
                {
                    Status = ReadingStatus.NotApplicable,
                    Value = 0,
                    BackgroundColor = UltrasoundColors.Transparent,
                };
            }

            var point1 = aScanPoints.PositionAt(index1);
            var point2 = aScanPoints.PositionAt(index2);

            // Linear approximation
            var gain = _decibelsToAmplitudeConverter.Convert(SoftGain.Value);
            var amplitude1 = aScanPoints.AmplitudeAt(index1) * gain;
            var amplitude2 = aScanPoints.AmplitudeAt(index2) * gain;

            // Interpolates against the two points' own angle-corrected depths rather than their
            // indices.
            var amplitude = Linear.Evaluate(point1.AngleCorrectedDepth, amplitude1, 
                                                        point2.AngleCorrectedDepth, amplitude2, readingValue);

            return new ReadingValue
            {
                Status = ReadingStatus.Normal,
                Value = ReadingCalculationsUtils.GetAmplitudeBasedOnPercentageMode(amplitude, _percentMode.Value),
                BackgroundColor = UltrasoundColors.Transparent,
            };
        }

        /// <summary>
        /// Straight line through (x1, y1) and (x2, y2), evaluated at x. With x2 = x1 + 1, index
        /// 400.25 between amplitudes 10 and 30 gives 15.
        /// </summary>
        private static double Interpolate(double x1, double y1, double x2, double y2, double x)
        {
            return ((y2 - y1) / (x2 - x1)) * (x - x1) + y1;
        }

        /// <summary>
        /// Raises a source change whenever fresh A-scan data arrives, so the reading is fetched
        /// again.
        /// </summary>
        private void OnNewAScanDataAvailable()
        {
            OnSourceChanged();
        }

    }
}
