/*
 * Runs a time-corrected gain calibration over the contexts of a TFM group. The constructor first
 * sets up box gate A to cover the computation zone's full index range. AddPoint then reads
 * envelope peaks for each context whose index offset lies inside the gate, and computes the gain
 * that would bring the measured amplitude to the reference amplitude. It inserts that gain into
 * every such context's TCG curve and records the addition in LastAddedPoints. The uncalibrated
 * area is saved before each addition so that RemoveLastAddedPoint can undo it. Reset and
 * AcceptCalibration set the calibration state directly. Leave ends the session, after which every
 * public operation except Leave throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup.TotalFocusingMethod;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    public sealed class TfmTcgCalibration : ITfmTcgCalibration
    {
        private readonly SimpleValueProperty<bool> _canAddPoint;
        private readonly SimpleValueProperty<bool> _canAcceptCalibration;
        private readonly SimpleValueProperty<bool> _canRemoveLastAddedPoint;
        /// <summary>
        /// Each entry records one AddPoint call, including which contexts it touched and at which
        /// curve index each point was inserted. RemoveLastAddedPoint uses these to take the points
        /// out again.
        /// </summary>
        private readonly LocalObservableList<AddedPoint> _lastAddedPoints = new LocalObservableList<AddedPoint>();
        private readonly IInternalTotalFocusingMethodContextGroup _group;
        private bool _canAcceptCalibrationValue;
        private bool _canRemoveLastAddedPointValue;
        private readonly BoxGateRestorer _boxGateRestorer;
        private readonly UnitType _displayUnit;
        private readonly double _displayUnitConversionFactor;
        /// <summary>
        /// Holds only the uncalibrated-area state from before the most recent AddPoint. Each add
        /// overwrites it, and undo or Reset sets it back to null.
        /// </summary>
        private UncalibratedAreaSetup _undoUncalibratedAreaSetup;
        private readonly ICalibrationEnvelopeGrabber _envelopeGrabber;
        private readonly SimpleNumericProperty<double> _amplitudeTolerance;
        /// <summary>
        /// The starting tolerance, in percent, as set by the unit parameters of AmplitudeTolerance.
        /// </summary>
        private double _amplitudeToleranceValue = 5;
        private readonly Action _clearEnvelopeAction;
        /// <summary>
        /// Starts true and becomes false once Leave runs. EnsureInitialized checks this flag.
        /// </summary>
        private bool _isInitialized = true;

        public event LeavedEventHandler Leaved;

        public IValueProperty<bool> CanAddPoint => _canAddPoint;

        public IValueProperty<bool> CanAcceptCalibration => _canAcceptCalibration;

        public IValueProperty<bool> CanRemoveLastAddedPoint => _canRemoveLastAddedPoint;

        public IObservableReadOnlyList<IAddedPoint> LastAddedPoints => _lastAddedPoints;

        public INumericProperty<double> AmplitudeTolerance => _amplitudeTolerance;

        public TfmTcgCalibration(IInternalTotalFocusingMethodContextGroup group, ICalibrationEnvelopeGrabber envelopeGrabber, UnitSystem unitSystem, Action clearEnvelopeAction)
        {
            // The group is dereferenced by the property providers and by the gate setup below, so
            // a null group fails immediately.
            if (group == null)
            {
                throw new ArgumentNullException(nameof(group));
            }
            _group = group;
            _canAddPoint = InitializeCanAddPoint();
            _envelopeGrabber = envelopeGrabber;
            _canAcceptCalibration = InitializeCanAcceptCalibration();
            _canRemoveLastAddedPoint = InitializeCanRemoveLastAddedPoint();
            // Every length shown to the user is converted from meters to inches for the imperial
            // system, and to millimeters otherwise.
            _displayUnit = unitSystem == UnitSystem.Imperial ? UnitType.Inch : UnitType.Millimeter;
            _displayUnitConversionFactor = UnitUtils.GetConversionFactor(UnitType.Meter, _displayUnit);
            _amplitudeTolerance = InitializeAmplitudeTolerance();
            _boxGateRestorer = new BoxGateRestorer(group.EditableBoxGateA);
            _clearEnvelopeAction = clearEnvelopeAction;

            InitializeBoxGate();
            // Dispose removes this subscription.
            _group.GroupGain.TotalGain.ValueChanged += OnTotalGainChanged;
        }

        private void InitializeBoxGate()
        {
            var editableBoxGate = _group.EditableBoxGateA;
            // A group without an editable gate A is left unchanged.
            if (editableBoxGate != null)
            {
                editableBoxGate.Enabled = true;
                editableBoxGate.BindIndexToZone = false;
                editableBoxGate.DepthStart = DefaultValues.TcgTfmDepthStart;
                editableBoxGate.DepthEnd = DefaultValues.TcgTfmDepthEnd;
                // The gate spans the whole index range of the computation zone, so initially every
                // context inside the zone is included.
                editableBoxGate.IndexStart = _group.ComputationZone.IndexOffsetMinimum.Value;
                editableBoxGate.IndexEnd = _group.ComputationZone.IndexOffsetMaximum.Value;
                editableBoxGate.Threshold = DefaultValues.GateAThreshold;
            }
        }

        public void Dispose()
        {
            _lastAddedPoints.Dispose();
            _group.GroupGain.TotalGain.ValueChanged -= OnTotalGainChanged;
        }

        private SimpleNumericProperty<double> InitializeAmplitudeTolerance()
        {
            // The providers below are functions, so the upper bound is recalculated from the
            // current reference amplitude each time it is read.
            var parameters = new UnitParameters<double>(UnitType.Percent, new[] {0.1, 1, 10});

            double ValueProvider() => _amplitudeToleranceValue;

            void SetValueAction(double value)
            {
                _amplitudeToleranceValue = value;
            }

            double LowerValueProvider() => 0;

            double UpperValueProvider() => CalculateToleranceMaximum();

            bool IsDynamicallyNavigableProvider() => true;

            return new SimpleNumericProperty<double>(
                ValueProvider,
                SetValueAction,
                LowerValueProvider,
                UpperValueProvider,
                IsDynamicallyNavigableProvider,
                parameters);
        }

        private SimpleValueProperty<bool> InitializeCanAddPoint()
        {
            bool Provider()
            {
                // This is recomputed on every read. It is false when any context has no TCG curve
                // or has more points than TfmTcgCurveValidator.MaximumPointQuantity.
                foreach (var context in _group.Contexts)
                {
                    if (context.Tcg == null)
                    {
                        return false;
                    }

                    if (context.Tcg.Points.Count > TfmTcgCurveValidator.MaximumPointQuantity)
                    {
                        return false;
                    }
                }

                return true;
            }

            bool IsDynamicallyNavigableProvider() => true;

            // A null setter makes this property read-only. AddPoint calls
            // NotifyValuePropertyChanged so that listeners read it again.
            return new SimpleValueProperty<bool>(Provider, null, IsDynamicallyNavigableProvider);
        }

        private SimpleValueProperty<bool> InitializeCanAcceptCalibration()
        {
            bool Provider()
            {
                return _canAcceptCalibrationValue;
            }

            bool IsDynamicallyNavigableProvider() => true;

            return new SimpleValueProperty<bool>(Provider, null, IsDynamicallyNavigableProvider);
        }

        private SimpleValueProperty<bool> InitializeCanRemoveLastAddedPoint()
        {
            bool Provider()
            {
                return _canRemoveLastAddedPointValue;
            }

            bool IsDynamicallyNavigableProvider() => true;

            return new SimpleValueProperty<bool>(Provider, null, IsDynamicallyNavigableProvider);
        }

        public SignalCorrectionByPositionAddPointResult.ResultType AddPoint()
        {
            EnsureInitialized();
            if (!CanAddPoint.Value)
            {
                return SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable;
            }

            var result = PreparePointsToAdd(
                out var insertionIndexes,
                out var pointGains,
                out var pointPositions,
                out var contextIndexes);
            // Points are inserted only after every context has been prepared successfully, so a
            // failure in any context leaves all curves unchanged.
            if (result != SignalCorrectionByPositionAddPointResult.ResultType.Success)
            {
                return result;
            }

            // The list is empty when no context's index offset lies inside gate A.
            if (insertionIndexes.Count == 0)
            {
                return SignalCorrectionByPositionAddPointResult.ResultType.AddPointNotAvailable;
            }

            for (int index = 0; index < contextIndexes.Count; index++)
            {
                var contextIndex = contextIndexes[index];
                // Context IDs recorded during preparation are used as indexes into
                // InternalContexts.
                var context = _group.InternalContexts[contextIndex];
                var gain = pointGains[index];
                var position = pointPositions[index];
                var insertionIndex = insertionIndexes[index];
                context.EditableTcgCurve.InsertPoint(insertionIndex, position, gain);
            }

            // The state is saved before the gate's zone is marked as calibrated, so an undo
            // returns the area to exactly what it was before this point.
            _undoUncalibratedAreaSetup = _group.EditableUncalibratedArea.ExtractSetup();
            _group.EditableUncalibratedArea.AddCalibratedZone(_group.GateA);
            _group.ProgramTcg();

            // Entries are numbered from 1 in the order they were added.
            var newIndex = _lastAddedPoints.Count + 1;
            var averagePointPosition = pointPositions.Average();
            var addedPoint = new AddedPoint(
                newIndex,
                ConvertToDisplayUnitAndRoundToDecimalQuantity(_group.EditableBoxGateA.IndexStart),
                ConvertToDisplayUnitAndRoundToDecimalQuantity(_group.EditableBoxGateA.IndexEnd),
                ConvertToDisplayUnit(averagePointPosition),
                _displayUnit,
                contextIndexes[0],
                insertionIndexes);
            _lastAddedPoints.Add(addedPoint);

            _group.GroupGain.HasAReferenceGain.Value = true;
            SetCanRemoveLastAddedPoint(true);
            SetCanAcceptCalibration(true);
            // Adding a point can push a curve past the point limit, so CanAddPoint is
            // re-evaluated.
            _canAddPoint.NotifyValuePropertyChanged();
            return SignalCorrectionByPositionAddPointResult.ResultType.Success;
        }

        public void RemoveLastAddedPoint()
        {
            EnsureInitialized();
            if (_lastAddedPoints.Count < 1)
            {
                return;
            }

            var lastAddedPoint = _lastAddedPoints.Last();
            _lastAddedPoints.RemoveAt(_lastAddedPoints.Count - 1);

            // The loop runs over the context range from first to last that the entry records. Each
            // recorded curve index is looked up by its offset from the first context.
            for (var contextIndex = lastAddedPoint.FirstContextIndex;
                contextIndex <= lastAddedPoint.LastContextIndex;
                contextIndex++)
            {
                var contextPointIndex = lastAddedPoint.ContextPointIndexes[contextIndex - lastAddedPoint.FirstContextIndex];
                // The index used is the one recorded when the point was inserted.
                _group.InternalContexts[contextIndex].EditableTcgCurve.RemovePoint(contextPointIndex, true);
            }

            // This restores the state saved by the latest AddPoint.
            _group.EditableUncalibratedArea.ApplySetup(_undoUncalibratedAreaSetup);
            _undoUncalibratedAreaSetup = null;

            _group.ProgramTcg();

            _group.GroupGain.HasAReferenceGain.Value = _lastAddedPoints.Count > 0;
            // Undo stays disabled even when older points remain, because only one saved
            // uncalibrated-area state is kept.
            SetCanRemoveLastAddedPoint(false);
            _group.InternalCalibrationState.SetTimeCorrectedGainCalibrated(false);
            // The calibration becomes uncalibrated again, but it can be accepted once more as long
            // as earlier points remain.
            SetCanAcceptCalibration(_lastAddedPoints.Any());
        }

        public void Reset()
        {
            EnsureInitialized();
            _lastAddedPoints.Clear();

            foreach (var iContext in _group.InternalContexts)
            {
                // Each curve goes back to its single default point and raises Changed only if it
                // was not already default.
                iContext.EditableTcgCurve.Clear();
            }

            _undoUncalibratedAreaSetup = null;
            _group.EditableUncalibratedArea.Clear();
            _group.ProgramTcg();
            _group.GroupGain.HasAReferenceGain.Value = false;
            SetCanRemoveLastAddedPoint(false);
            _group.InternalCalibrationState.SetTimeCorrectedGainCalibrated(false);
            SetCanAcceptCalibration(false);
        }

        public void AcceptCalibration()
        {
            EnsureInitialized();
            // Acceptance stays disabled until a later AddPoint or RemoveLastAddedPoint turns it
            // back on.
            _group.InternalCalibrationState.SetTimeCorrectedGainCalibrated(true);
            SetCanAcceptCalibration(false);
        }

        public void Leave()
        {
            // A second call does nothing, so Dispose and the gate restore run only once.
            if (!_isInitialized)
            {
                return;
            }

            Dispose();
            // _isInitialized is cleared only after Leaved, so Leaved handlers can still call the
            // public operations.
            Leaved?.Invoke();
            _isInitialized = false;

            _boxGateRestorer.Restore();
        }

        private SignalCorrectionByPositionAddPointResult.ResultType PreparePointsToAdd(
            out List<int> insertionIndexes,
            out List<float> pointGains,
            out List<double> pointPositions,
            out List<int> contextIndexes)
        {
            var envelope = _envelopeGrabber.GrabEnvelope();
            var envelopeSecondPeak = _envelopeGrabber.GrabSecondEnvelope();
            var boxGateA = _group.GateA;
            contextIndexes = new List<int>();
            insertionIndexes = new List<int>();
            pointGains = new List<float>();
            pointPositions = new List<double>();
            var result = SignalCorrectionByPositionAddPointResult.ResultType.Success;
            var depthOffset = _group.ComputationZone.DepthOffsetMinimum.Value;
            foreach (var internalContext in _group.InternalContexts)
            {
                var indexOffsetInSeconds = internalContext.IndexOffset;
                if (indexOffsetInSeconds < boxGateA.IndexStart || indexOffsetInSeconds > boxGateA.IndexEnd)
                {
                    continue;
                }

                var identifier = new CScanDataIdentifier(internalContext.ID);
                // The position comes from the second envelope peak and is measured from the
                // computation zone's minimum depth offset.
                var positionInSeconds = envelopeSecondPeak[identifier].Value - depthOffset;
                if (!TryGetPointInsertionIndex(positionInSeconds, internalContext.Tcg, out var insertionIndex))
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.ResultConflictingPosition;
                    break;
                }

                // Index 0 would put the new point before the curve's first point.
                if (insertionIndex == 0)
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.CannotAddBeforeFirstPoint;
                    break;
                }

                var currentAmplitude = envelope[identifier].Value;
                // The amplitude must be above zero and below the reference amplitude's maximum.
                if (!IsAmplitudeWithinRange(currentAmplitude) || currentAmplitude >= _group.ReferenceAmplitude.Maximum)
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.ResultOutOfRange;
                    break;
                }

                var referenceAmplitude = _group.ReferenceAmplitude.Value;
                var points = internalContext.Tcg.Points.ToList();
                var currentGain = CalculateCurrentGain(points, positionInSeconds, insertionIndex);
                // Example: with a reference amplitude of 80 and a measured 40, 20·log10(2) ≈ 6.02,
                // which rounds to 6.0 dB. If the curve already gives 10 dB at this position, the
                // new point's gain is 16.0.
                var gain = Math.Round(20 * Math.Log10(referenceAmplitude / currentAmplitude), 1) + currentGain;
                pointPositions.Add(positionInSeconds);
                insertionIndexes.Add(insertionIndex);
                pointGains.Add((float)gain);
                contextIndexes.Add((int)internalContext.ID);
            }

            return result;
        }

        private static double CalculateCurrentGain(
            IReadOnlyList<IReadOnlySizingPoint> points,
            double position,
            int insertIndex)
        {
            // AddPoint never reaches this case, because index 0 is rejected earlier.
            if (insertIndex == 0)
            {
                return 0;
            }

            // Past the last point, the last point's gain is kept as is.
            if (points.Count == insertIndex)
            {
                return points[insertIndex - 1].Value;
            }

            var nextPoint = points[insertIndex];
            var prevPoint = points[insertIndex - 1];

            // This is straight-line interpolation between the neighbouring points. Example: with
            // points (1e-6, 10) and (3e-6, 20), the slope is 5e6 and b is 5, so position 2e-6
            // gives 15.
            var slope = (nextPoint.Value - prevPoint.Value) / (nextPoint.Position - prevPoint.Position);
            var b = nextPoint.Value - slope * nextPoint.Position;

            return slope * position + b;
        }

        private static bool IsAmplitudeWithinRange(double amplitude)
        {
            // A zero or negative amplitude counts as out of range.
            return amplitude > 0.0;
        }

        /// <summary>
        /// Returns the index of the first point lying after the position, or the point count if the
        /// position is beyond every point. Example: with points at 0 and 1e-6, a position of 5e-7
        /// gives index 1.
        /// </summary>
        private static bool TryGetPointInsertionIndex(double positionInSeconds, IReadOnlySizingCurve tcgCurve, out int insertionIndex)
        {
            insertionIndex = 0;
            for (; insertionIndex < tcgCurve.Points.Count; insertionIndex++)
            {
                var point = tcgCurve.Points[insertionIndex];
                // A position within 3e-8 of an existing point counts as a conflict, so no index is
                // returned.
                if (Comparison.AreApproximatelyEqual(point.Position, positionInSeconds, 3e-08))
                {
                    return false;
                }

                if (Comparison.IsSmallerThan(positionInSeconds, point.Position))
                {
                    return true;
                }
            }

            return true;
        }

        private void SetCanAcceptCalibration(bool value)
        {
            // The property provider reads this field, so the field must be set before the
            // notification.
            _canAcceptCalibrationValue = value;
            _canAcceptCalibration.NotifyValuePropertyChanged();
        }

        private void SetCanRemoveLastAddedPoint(bool value)
        {
            _canRemoveLastAddedPointValue = value;
            _canRemoveLastAddedPoint.NotifyValuePropertyChanged();
        }

        private void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                throw new InvalidOperationException("Uninitialized calibration cannot be used.");
            }
        }

        private double ConvertToDisplayUnitAndRoundToDecimalQuantity(double value)
        {
            var convertedValue = ConvertToDisplayUnit(value);
            // Example: 0.0123456 m in millimeters is 12.3456, which rounds to 12.35. In inches the
            // value keeps four decimals.
            var decimals = _displayUnit == UnitType.Inch ? 4 : 2;
            return Math.Round(convertedValue, decimals);
        }

        private double ConvertToDisplayUnit(double value)
        {
            return value * _displayUnitConversionFactor;
        }

        private double CalculateToleranceMaximum()
        {
            var amplitude = _group.ReferenceAmplitude;
            // Keeps the reference value plus or minus the tolerance inside the amplitude bounds.
            // Example: with a minimum of 10, a value of 80 and a maximum of 100, the result is
            // min(70, 20) = 20.
            var maximumLowerValue = amplitude.Value - amplitude.Minimum;
            var maximumUpperValue = amplitude.Maximum - amplitude.Value;
            return Math.Min(maximumLowerValue, maximumUpperValue);
        }

        private void OnTotalGainChanged(object sender, EventArgs e)
        {
            // Envelope amplitudes were captured at the previous gain, so they are cleared when the
            // gain changes. A null action is skipped.
            _clearEnvelopeAction?.Invoke();
        }
    }
}
