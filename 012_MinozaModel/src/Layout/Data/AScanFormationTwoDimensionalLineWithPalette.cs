using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using Minoza.BusinessCore;
using Minoza.BusinessCore.Data;
using Minoza.Model.Layout.Axes;

namespace Minoza.Model.Layout.Data
{
    public class AScanFormationTwoDimensionalLineWithPalette : ITwoDimensionalLineWithPalette
    {
        /// <summary>
        ///     The context ID of this instance.
        /// </summary>
        /// <remarks>
        ///     Since a formation uses a collection of AScan instances associated to their
        ///     context IDs. This value is used to access the matching AScan to present.
        /// </remarks>
        private readonly uint _contextId;

        /// <summary>
        ///     The current AScan of this AScan formation.
        /// </summary>
        private IAScan _businessAScan;

        /// <summary>
        ///     A readonly list of amplitudes for the current <see cref="_businessAScan"/>.
        /// </summary>
        private readonly BusinessAScanAmplitudeReadonlyList _businessAmplitudeList;

        /// <summary>
        ///     The Context ID of this instance, as an integer. i.e: The Channel index.
        /// </summary>
        public int Id { get; }

        /// <summary>
        ///     Gets how many points the <see cref="_businessAScan"/> has.
        /// </summary>
        public int PointCount { get; private set; }

        /// <summary>
        ///     Gets the X position of the start of the formation line.
        /// </summary>
        public float AbsoluteStartX { get; private set; }

        /// <summary>
        ///     Gets the X position of the end of the formation line.
        /// </summary>
        public float AbsoluteEndX { get; private set; }

        /// <summary>
        ///     Gets the Y position of the start of the formation line.
        /// </summary>
        public float AbsoluteStartY { get; private set; }

        /// <summary>
        ///     Gets the Y position of the end of the formation line.
        /// </summary>
        public float AbsoluteEndY { get; private set; }

        /// <summary>
        ///     The last updated Axis minimum value.
        /// </summary>
        /// <remarks>
        ///     This is used to avoid updating the intercepts if unnecessary.
        /// </remarks>
        private float _lastUpdatedAmplitudeAxisStart;

        /// <summary>
        ///     The last updated Axis maximum value.
        /// </summary>
        /// <remarks>
        ///     This is used to avoid updating the intercepts if unnecessary.
        /// </remarks>
        private float _lastUpdatedAmplitudeAxisEnd;

        /// <summary>
        ///     Gets a readonly version of <see cref="_paletteAccessor"/>'s index list.
        /// </summary>
        public IReadOnlyList<int> PaletteIndices => _paletteAccessor.Indices;

        /// <summary>
        ///     Accessor used to get the Y value from positions.
        /// </summary>
        private readonly Func<Positions, float> _yFromPositionsAccessor;

        private readonly PaletteAccessor _paletteAccessor;

        /// <summary>
        ///     Whether an explicit palette range was given at construction.
        /// </summary>
        private readonly bool _hasExplicitPaletteRange;

        public AScanFormationTwoDimensionalLineWithPalette(uint contextId, IAScanFormation aScanFormation, float percentageMode, float amplitudePaletteStart, float amplitudePaletteEnd)
        {
            Id = (int) contextId;
            _contextId = contextId;
            _businessAScan = aScanFormation[_contextId];

            // The Y accessor is fixed at construction; a later change of this channel's correction
            // level is not applied.
            CreateCorrectionLevelAccessor(_businessAScan.CorrectionLevel, out _yFromPositionsAccessor);

            UpdatePointCount();
            UpdatePositions();

            _businessAmplitudeList = new BusinessAScanAmplitudeReadonlyList(_businessAScan, percentageMode);

            var amplitudeAxis = aScanFormation.AmplitudeAxis;

            // An explicit palette range is used only when start is below end; equal values,
            // including both zero, fall back to the formation's amplitude axis.
            if (amplitudePaletteStart < amplitudePaletteEnd)
            {
                _hasExplicitPaletteRange = true;
                _paletteAccessor = new PaletteAccessor(_businessAmplitudeList, PaletteAccessor.ClippingMode.Both, amplitudePaletteStart, amplitudePaletteEnd);
            }
            else
            {
                var clippingMode = ChooseClippingMode(amplitudeAxis);
                _paletteAccessor = new PaletteAccessor(_businessAmplitudeList, amplitudeAxis, clippingMode);
            }

            // Records the axis range so UpdateSource can skip rebuilding the palette while the
            // range is unchanged.
            _lastUpdatedAmplitudeAxisStart = (float) amplitudeAxis.Start;
            _lastUpdatedAmplitudeAxisEnd = (float) amplitudeAxis.End;
        }

        /// <summary>
        ///     Returns the value at the specified index.
        /// </summary>
        public float AmplitudeAt(int index)
        {
            return _businessAScan.AmplitudeAt(index);
        }

        public void UpdateSource(IAScanFormation aScanFormation)
        {
            _businessAScan = aScanFormation[_contextId];
            _businessAmplitudeList.UpdateSource(_businessAScan);

            UpdatePointCount();
            UpdatePositions();

            // Construction and updates both use the formation's amplitude axis.
            var amplitudeAxis = aScanFormation.AmplitudeAxis;

            // Amplitude axis might have changed since the last update. Needs to be updated too.
            double amplitudeStartValue = amplitudeAxis.Start;
            double amplitudeEndValue = amplitudeAxis.End;

            // Any change in the axis range replaces the palette range, unless an explicit one
            // was set at construction.
            if (!_hasExplicitPaletteRange
                && (!Comparison.AreApproximatelyEqual(_lastUpdatedAmplitudeAxisStart, amplitudeStartValue)
                || !Comparison.AreApproximatelyEqual(_lastUpdatedAmplitudeAxisEnd, amplitudeEndValue)))
            {
                _lastUpdatedAmplitudeAxisStart = (float) amplitudeStartValue;
                _lastUpdatedAmplitudeAxisEnd = (float) amplitudeEndValue;

                var clippingMode = ChooseClippingMode(amplitudeAxis);
                _paletteAccessor.UpdateAxis(amplitudeAxis, clippingMode);
            }

        }

        /// <summary>
        ///     Updates the point count, which is zero when the AScan has no data.
        /// </summary>
        private void UpdatePointCount()
        {
            // A no-data AScan reports zero points, so the positions collapse to the origin and
            // nothing is drawn.
            PointCount = _businessAScan.IsNoData ? 0 : _businessAScan.PointCount;
        }

        /// <summary>
        ///     Updates positions used to generate the line segments.
        /// </summary>
        private void UpdatePositions()
        {
            if (PointCount > 0)
            {
                Positions firstPosition = _businessAScan.PositionAt(0);
                AbsoluteStartX = firstPosition.AngleCorrectedSurface;
                AbsoluteStartY = _yFromPositionsAccessor(firstPosition);

                // For example, 512 points give a last index of 511.
                int lastPositionIndex = PointCount - 1;
                Positions lastPosition = _businessAScan.PositionAt(lastPositionIndex);
                AbsoluteEndX = lastPosition.AngleCorrectedSurface;
                AbsoluteEndY = _yFromPositionsAccessor(lastPosition);
            }
            else
            {
                AbsoluteStartX = 0;
                AbsoluteStartY = 0;
                AbsoluteEndX = 0;
                AbsoluteEndY = 0;
            }
        }

        /// <summary>
        ///     Sets the correction level accessor in this instance.
        /// </summary>
        internal static void CreateCorrectionLevelAccessor(UltrasoundPositionCorrectionLevel correctionLevel, out Func<Positions, float> yFromPositionsAccessor)
        {
            switch (correctionLevel)
            {
                case UltrasoundPositionCorrectionLevel.VolumeCorrected:
                    yFromPositionsAccessor = positions => positions.VolumeDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.AngleCorrected:
                    yFromPositionsAccessor = positions => positions.AngleCorrectedDepth;
                    break;

                case UltrasoundPositionCorrectionLevel.SoundPath:
                    yFromPositionsAccessor = positions => positions.HalfPathDistance;
                    break;

                default:
                    throw new InvalidOperationException($"Invalid or unsupported correction level '{correctionLevel}'.");
            }
        }

        /// <summary>
        ///     Chooses a <see cref="PaletteAccessor.ClippingMode"/> based on the specified <paramref name="businessAxis"/>
        /// </summary>
        private static PaletteAccessor.ClippingMode ChooseClippingMode(IReadOnlyAxis businessAxis)
        {
            // An axis starting below zero, such as -100 to 100, clips at both ends; an axis
            // starting at zero or above clips only at the maximum.
            return businessAxis.Start < 0 ? PaletteAccessor.ClippingMode.Both : PaletteAccessor.ClippingMode.MaxOnly;
        }
    }
}
