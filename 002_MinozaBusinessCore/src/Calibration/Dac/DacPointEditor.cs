/*
 * Exposes one point of a DAC curve as bindable properties: a position held in seconds and shown
 * through a unit converter, an amplitude ratio shown in percent, and flags for removal. A position
 * or amplitude edit is written to the point at the same index in every affected curve. After that,
 * the edited curve raises Changed and the change goes to the reporters and the setup-changed
 * raiser. Limits and read-only states are recomputed on each read from the point's current index,
 * so they stay correct after inserts and removals elsewhere in the curve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Inspection.Increments;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal sealed class DacPointEditor : ISizingPointEditor, IDisposable
    {
        public IValueProperty<bool> IsSelectedForDeletion { get { return _isSelectedForDeletionProperty; } }
        public IValueProperty<bool> IsAvailable { get { return _isAvailableProperty; } }
        public IValueProperty<bool> CanRemove { get { return _canRemoveProperty; } }
        public INumericProperty<double> Position { get { return _positionProperty; } }
        public INumericProperty<double> Value { get { return _amplitudeProperty; } }

        public DacPointEditor(ISizingPoint dacPoint,
                              ISizingCurve dacCurve,
                              IReadOnlyCollection<ISizingCurve> affectedCurves,
                              ITimeCorrectedGainCapabilities tcgCapabilities,
                              IUnitConverter<double> timeToPositionConverter,
                              IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
                              ISetupChangedEventRaiser setupChangedEventRaiser,
                              bool isReadOnly,
                              IDacChangedReporter dacChangedReporter = null,
                              IPointMovedReporter pointMovedReporter = null)
        {
            _dacPoint = dacPoint;
            _dacCurve = dacCurve;
            _affectedCurves = affectedCurves;
            _tcgCapabilities = tcgCapabilities;
            _timeToPositionConverter = timeToPositionConverter;
            _amplitudeRatioToAmplitudeConverter = amplitudeRatioToAmplitudeConverter;
            _nullableDacChangedReporter = dacChangedReporter;
            _nullablePointMovedReporter = pointMovedReporter;
            _isReadOnly = isReadOnly;

            // The read-only lambda inside this property reads _canRemoveProperty only when it is
            // evaluated, so it can be built before that field is assigned.
            _isSelectedForDeletionProperty = CreateIsSelectedForDeletionProperty();
            _isAvailableProperty = CreateIsAvailableProperty();
            _canRemoveProperty = CreateCanRemoveProperty();
            _positionProperty = CreatePositionProperty();
            _amplitudeProperty = CreateAmplitudeProperty();
            // This raiser is assigned after the properties are built, which works because only the
            // setters read it.
            _setupChangedEventRaiser = setupChangedEventRaiser;
        }

        /// <summary>
        /// Each of the five properties is disposed here; the caller must not use the editor
        /// afterwards.
        /// </summary>
        public void Dispose()
        {
            _positionProperty.Dispose();
            _amplitudeProperty.Dispose();
            _isSelectedForDeletionProperty.Dispose();
            _isAvailableProperty.Dispose();
            _canRemoveProperty.Dispose();
        }

        /// <summary>
        /// Called by the curve editor when the previous point has moved, because that point's
        /// position sets this point's lower bound.
        /// </summary>
        public void UpdateMinimumPositionLimit()
        {
            _positionProperty.NotifyMinimumPropertyChanged();
        }
        /// <summary>
        /// Called when the next point has moved, because that point's position sets this point's
        /// upper bound.
        /// </summary>
        public void UpdateMaximumPositionLimit()
        {
            _positionProperty.NotifyMaximumPropertyChanged();
        }

        /// <summary>
        /// Re-announces the limits and values of both numeric properties, for use after the curve
        /// has changed under the editor.
        /// </summary>
        public void NotifyPropertiesChanged()
        {
            _positionProperty.NotifyMinimumPropertyChanged();
            _positionProperty.NotifyMaximumPropertyChanged();
            _positionProperty.NotifyValuePropertyChanged();
            _amplitudeProperty.NotifyMinimumPropertyChanged();
            _amplitudeProperty.NotifyMaximumPropertyChanged();
            _amplitudeProperty.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// The setters read this collection on every edit, so swapping it here redirects the edits
        /// that follow without rebuilding the properties.
        /// </summary>
        public void UpdateAffectedCurves(IReadOnlyCollection<ISizingCurve> affectedCurves)
        {
            _affectedCurves = affectedCurves;
        }

        private ValueProperty<bool> CreateIsSelectedForDeletionProperty()
        {
            // Deletion cannot be selected when the editor is read-only or the point cannot be
            // removed.
            DelegatedValueAccessor<bool> readOnlyAccessor = new DelegatedValueAccessor<bool>(() => _isReadOnly || !_canRemoveProperty.Value);

            ValueProperty<bool> result = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>()
                                                                                                    .SetValue(false)
                                                                                                    .SetReadOnly(readOnlyAccessor)
                                                                                                    .BuildResult(nameof(IsSelectedForDeletion));
            return result;
        }
        /// <summary>
        /// Starts at true; no code here changes it.
        /// </summary>
        private static ValueProperty<bool> CreateIsAvailableProperty()
        {
            ValueProperty<bool> result = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>()
                                                                                          .SetValue(true)
                                                                                          .BuildResult(nameof(IsAvailable));
            return result;
        }
        private ValueProperty<bool> CreateCanRemoveProperty()
        {
            ValueProperty<bool> result = PropertyBuilderPool.Instance.GetLocalValuePropertyBuilderInstance<bool>()
                                                                                          .SetValue(new DelegatedValueAccessor<bool>(GetCanRemove))
                                                                                          .SetReadOnly(true)
                                                                                          .BuildResult(nameof(CanRemove));
            return result;
        }
        /// <summary>
        /// A point is removable only in an editable curve with more than one point, and never at
        /// index 0. For example, with three points, index 0 gives false and index 2 gives true. A
        /// lone point gives false.
        /// </summary>
        private bool GetCanRemove()
        {
            return !_isReadOnly && _dacCurve.Points.Count > 1 && _dacCurve.IndexOf(_dacPoint) > 0;
        }

        /// <summary>
        /// The model value is in seconds, and _timeToPositionConverter maps it to its target unit
        /// for display; the boundary delegates are read again on each change notification.
        /// </summary>
        private NumericProperty<double> CreatePositionProperty()
        {
            NumericProperty<double> result = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<double>()
                                                .SetBoundary(GetMinimumPosition, GetMaximumPosition)
                                                .SetValue(GetPosition, SetPosition)
                                                .SetReadOnly(_isReadOnly)
                                                .SetUnit(UnitType.Second, _timeToPositionConverter.TargetUnit)
                                                .SetUnitConverter(_timeToPositionConverter)
                                                .AddUnitParameters(UnitType.Millimeter, DefaultIncrements.MillimeterIncrements, 1, 2)
                                                .AddUnitParameters(UnitType.Microsecond, DefaultIncrements.MicrosecondIncrements, 1, 2)
                                                .AddUnitParameters(UnitType.Inch, DefaultIncrements.InchesIncrements, 0.05, 3)
                                                .BuildResult("Position_Property");
            return result;
        }
        private double GetPosition()
        {
            return _dacPoint.Position;
        }
        private void SetPosition(double position)
        {
            // The index is looked up again on every edit and throws if the point has been removed
            // from the curve.
            int pointIndex = GetCurrentPointIndexOrThrow();

            foreach (ISizingCurve sizingCurve in _affectedCurves)
            {
                // Curves with fewer points than this index are skipped, so in per-group mode
                // shorter curves are left unchanged.
                if (pointIndex >= 0 && pointIndex < sizingCurve.EditablePoints.Count)
                {
                    // Each curve is clamped against its own neighbours, so the same request can
                    // give different positions in different curves.
                    double adjustedValue = AdjustPointPosition(sizingCurve, _tcgCapabilities, pointIndex, position);
                    sizingCurve.EditablePoints[pointIndex].Position = adjustedValue;
                }
            }
            _dacCurve.RaiseChanged();

            // The curve editor uses this report to refresh the neighbours' limits before passing
            // it on.
            _nullablePointMovedReporter?.OnPositionChanged(this);

            OnPointChanged();
        }
        /// <summary>
        /// Clamps the requested position between the limits for this index in the given curve.
        /// </summary>
        private static double AdjustPointPosition(IReadOnlySizingCurve sizingCurve, ITimeCorrectedGainCapabilities tcgCapabilities, int pointIndex, double position)
        {
            double minimumPosition = GetMinimumPosition(sizingCurve, tcgCapabilities, pointIndex);
            double maximumPosition = GetMaximumPosition(sizingCurve, tcgCapabilities, pointIndex);

            return BaseUtil.Net.Math.Clipping.Clip(position, minimumPosition, maximumPosition);
        }
        /// <summary>
        /// The first point may not start before DelayOnMainBangMin, and every later point must sit
        /// at least MinimumTimeStep after its predecessor. For example, with points at 10, 20 and
        /// 30 and a step of 2, index 1 has a minimum of 12.
        /// </summary>
        private static double GetMinimumPosition(IReadOnlySizingCurve sizingCurve, ITimeCorrectedGainCapabilities tcgCapabilities, int pointIndex)
        {
            if (pointIndex == 0)
            {
                return tcgCapabilities.DelayOnMainBangMin;
            }
            IReadOnlySizingPoint previousPoint = sizingCurve.Points[pointIndex - 1];
            return previousPoint.Position + tcgCapabilities.MinimumTimeStep;
        }
        private double GetMinimumPosition()
        {
            int pointIndex = GetCurrentPointIndexOrThrow();
            return DacPointEditor.GetMinimumPosition(_dacCurve, _tcgCapabilities, pointIndex);
        }
        private static double GetMaximumPosition(IReadOnlySizingCurve sizingCurve, ITimeCorrectedGainCapabilities tcgCapabilities, int pointIndex)
        {
            // The last point has no upper neighbour, so its upper limit is double.MaxValue.
            if (pointIndex == sizingCurve.Points.Count - 1)
            {
                return double.MaxValue;
            }
            IReadOnlySizingPoint nextPoint = sizingCurve.Points[pointIndex + 1];
            // Continuing the example, index 1 has a maximum of 30 − 2 = 28, so a request for 35 is
            // clipped to 28.
            return nextPoint.Position - tcgCapabilities.MinimumTimeStep;
        }
        private double GetMaximumPosition()
        {
            int pointIndex = GetCurrentPointIndexOrThrow();
            return DacPointEditor.GetMaximumPosition(_dacCurve, _tcgCapabilities, pointIndex);
        }

        private NumericProperty<double> CreateAmplitudeProperty()
        {
            // The first point's amplitude is fixed, so it is read-only. A point no longer in the
            // curve has index −1 and is also read-only.
            DelegatedValueAccessor<bool> readOnlyAccessor = new DelegatedValueAccessor<bool>(() => _isReadOnly || (_dacCurve.IndexOf(_dacPoint) <= 0));

            NumericProperty<double> result = PropertyBuilderPool.Instance.GetLocalNumericPropertyBuilderInstance<double>()
                                                                                                    .SetBoundary(GetMinimumAmplitudeRatio, GetMaximumAmplitudeRatio)
                                                                                                    .SetValue(GetAmplitudeRatio, SetAmplitudeRatio)
                                                                                                    .SetReadOnly(readOnlyAccessor)
                                                                                                    .AddUnitParameters(UnitType.Percent, DefaultIncrements.PercentIncrements, 1, 1)
                                                                                                    .SetUnit(UnitType.Percent, UnitType.Percent)
                                                                                                    .SetUnitConverter(_amplitudeRatioToAmplitudeConverter)
                                                                                                    .BuildResult("Value_Property");
            return result;
        }
        private double GetAmplitudeRatio()
        {
            return _dacPoint.Value;
        }
        /// <summary>
        /// Unlike a position edit, the ratio is not clamped per curve, and no move is reported,
        /// because moving amplitude does not change the neighbours' position limits.
        /// </summary>
        private void SetAmplitudeRatio(double amplitudeRatio)
        {
            int pointIndex = GetCurrentPointIndexOrThrow();

            foreach (ISizingCurve sizingCurve in _affectedCurves)
            {
                if (pointIndex >= 0 && pointIndex < sizingCurve.EditablePoints.Count)
                {
                    sizingCurve.EditablePoints[pointIndex].Value = amplitudeRatio;
                }
            }
            _dacCurve.RaiseChanged();

            OnPointChanged();
        }
        /// <summary>
        /// The first point is pinned to a ratio of 1, because its minimum and maximum are both 1.
        /// </summary>
        private double GetMinimumAmplitudeRatio()
        {
            return GetCurrentPointIndexOrThrow() == 0 ? 1 : 0;
        }
        private double GetMaximumAmplitudeRatio()
        {
            // Later points may go up to DacValidator.MaximumAmplitudeForAllPoints, converted back
            // from amplitude to a ratio by the injected converter.
            return GetCurrentPointIndexOrThrow() == 0 ? 1 : _amplitudeRatioToAmplitudeConverter.ConvertBack(DacValidator.MaximumAmplitudeForAllPoints);
        }

        private void OnPointChanged()
        {
            // The DAC state is reported first, and the setup-changed event is raised after it.
            UpdateCalibrationState();
            _setupChangedEventRaiser?.RaiseSetupChangedEvent();
        }
        private void UpdateCalibrationState()
        {
            // Reports whether the edited curve now matches the default curve.
            _nullableDacChangedReporter?.OnDacChanged(_dacCurve.IsDefaultCurve());
        }
        private int GetCurrentPointIndexOrThrow()
        {
            int pointIndex = _dacCurve.IndexOf(_dacPoint);
            if (pointIndex < 0)
            {
                throw new InvalidOperationException("Current point not found in the curve.");
            }
            return pointIndex;
        }

        private readonly ISizingPoint _dacPoint;
        private readonly ISizingCurve _dacCurve;

        private readonly ITimeCorrectedGainCapabilities _tcgCapabilities;
        private readonly IUnitConverter<double> _timeToPositionConverter;
        private readonly IUnitConverter<double> _amplitudeRatioToAmplitudeConverter;
        private readonly IDacChangedReporter _nullableDacChangedReporter;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly IPointMovedReporter _nullablePointMovedReporter;
        private readonly bool _isReadOnly;

        private readonly ValueProperty<bool> _isSelectedForDeletionProperty;
        private readonly ValueProperty<bool> _isAvailableProperty;
        private readonly ValueProperty<bool> _canRemoveProperty;
        private readonly NumericProperty<double> _positionProperty;
        private readonly NumericProperty<double> _amplitudeProperty;

        /// <summary>
        /// This field is not readonly, because UpdateAffectedCurves replaces it.
        /// </summary>
        private IReadOnlyCollection<ISizingCurve> _affectedCurves;
    }
}
