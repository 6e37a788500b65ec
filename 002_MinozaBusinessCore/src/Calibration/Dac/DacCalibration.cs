/*
 * Builds a distance amplitude correction curve by capturing one point per context from grabbed
 * envelopes, under a user-set gain offset. AddPoint reads amplitude from the first envelope and
 * time from the second, removes wedge and beam delays, finds each context's insertion slot and
 * inserts the amplitude into that context's editable curve, normalized to zero offset and to the
 * reference amplitude. Each add is recorded so RemoveLastAddedPoint can take out the same indexes.
 * Adds, removals and editor changes all flag the calibration as changed. Linear formations pick
 * contexts by ID; others pick the context nearest in refracted angle to FirstAngle and LastAngle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Utilities;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;

using Minoza.BusinessCore.FocalLaws;
using Minoza.BusinessCore.Pipeline;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Display;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;

using UltrasoundFoundation;
using AngleCorrectionType = UltrasoundFoundation.AngleCorrectionType;
using ConversionUtils = UltrasoundFoundation.ConversionUtils;
using PathCorrectionType = UltrasoundFoundation.PathCorrectionType;
using UltrasoundFoundation.Unit;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal sealed class DacCalibration : DacCalibrationBase, IDacCalibration, IDacChangedReporter
    {
        private readonly ObservableValue<bool> _canAddPoint;
        private readonly ObservableValue<bool> _canRemoveLastAddedPoint;
        /// <summary>
        /// History of adds, newest last; each entry keeps the per-context insertion indexes that
        /// RemoveLastAddedPoint uses to undo that add.
        /// </summary>
        private readonly LocalObservableList<AddedPoint> _lastAddedPoints = new LocalObservableList<AddedPoint>();

        private readonly IInternalPhasedArrayConventionalContextGroup _group;
        private readonly ICalibrationEnvelopeGrabber _envelopeGrabber;
        private readonly IUnitConverter<double> _timeToPositionConverter;
        private readonly ITimeCorrectedGainCapabilities _tcgCapabilities;
        /// <summary>
        /// Equals 100 / percentageMode and scales both the amplitude limit and gate A's default
        /// threshold, e.g. percentageMode 50 gives 2, so amplitudes up to 200 are accepted.
        /// </summary>
        private readonly double _percentageModeFactor;

        private readonly DacPointEditor _firstPointEditor;
        private readonly SimpleNumericProperty<double> _firstAngle;
        private readonly SimpleNumericProperty<double> _lastAngle;
        private readonly SimpleNumericProperty<double> _gainOffset;

        /// <summary>
        /// Backing value for FirstAngle, seeded in the constructor with the first context's
        /// refracted angle.
        /// </summary>
        private double _firstAngleValue;
        private double _lastAngleValue;
        /// <summary>
        /// Extra gain in dB currently applied on top of _baseGainValue; ResetGainOffset returns it
        /// to 0.
        /// </summary>
        private double _gainOffsetValue;

        /// <summary>
        /// Group total gain with no offset applied; re-captured on every ResetGainOffset so later
        /// offsets are measured from the current gain.
        /// </summary>
        private double _baseGainValue;

        public IObservableValue<bool> CanAddPoint
        {
            get { return _canAddPoint; }
        }

        public IObservableReadOnlyList<IAddedPoint> LastAddedPoints
        {
            get { return _lastAddedPoints; }
        }

        public IObservableValue<bool> CanRemoveLastAddedPoint
        {
            get { return _canRemoveLastAddedPoint; }
        }

        public ISizingPointEditor FirstPointEditor
        {
            get { return _firstPointEditor; }
        }

        public INumericProperty<double> FirstAngle
        {
            get { return _firstAngle; }
        }

        public INumericProperty<double> LastAngle
        {
            get { return _lastAngle; }
        }

        public INumericProperty<double> GainOffset
        {
            get { return _gainOffset; }
        }

        /// <summary>
        /// True as soon as any context's editable curve holds more than one point; false for a
        /// group with no contexts.
        /// </summary>
        public bool IsGainOffsetAvailable()
        {
            foreach (var ctx in _group.InternalContexts)
            {
                if (ctx.EditableDacCurve.Points.Count > 1)
                {
                    return true;
                }
            }

            return false;
        }

        public DacCalibration(IInternalPhasedArrayConventionalContextGroup group,
                              ICalibrationEnvelopeGrabber envelopeGrabber,
                              IUnitConverter<double> timeToPositionConverter,
                              IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
                              ISetupChangedEventRaiser setupChangedEventRaiser,
                              ITimeCorrectedGainCapabilities tcgCapabilities,
                              double percentageMode,
                              UnitSystem unitSystem)
            : base(group)
        {
            _group = group;
            _envelopeGrabber = envelopeGrabber;
            _timeToPositionConverter = timeToPositionConverter;
            _tcgCapabilities = tcgCapabilities;
            // Must be set before InitializeGateA, which multiplies by this factor; percentageMode
            // 100 leaves values unchanged.
            _percentageModeFactor = 100.0/percentageMode;
            // Built before the angle and gain properties because their setters notify
            // _canAddPoint.
            _canAddPoint = InitializeCanAddPoint();
            _canRemoveLastAddedPoint = InitializeCanRemoveLastAddedPoint();
            // The editor is bound to EditablePoints[0], so the first context's curve must already
            // hold a point here.
            _firstPointEditor = InitializeFirstPointEditor(amplitudeRatioToAmplitudeConverter,
                                                           setupChangedEventRaiser, unitSystem);
            InitializeGateA();
            _firstAngle = InitializeFirstAngle();
            _lastAngle = InitializeLastAngle();
            _gainOffset = InitializeGainOffset();

            // The initial angle range spans the whole group, from the first to the last context's
            // refracted angle.
            _firstAngleValue = _group.InternalContexts.First().BeamPositioning.RefractedAngleRelativeToProbe;
            _lastAngleValue = _group.InternalContexts.Last().BeamPositioning.RefractedAngleRelativeToProbe;
            // Captured after gate setup; gain offsets are measured from this value until the next
            // ResetGainOffset.
            _baseGainValue = _group.GroupGain.TotalGain.Value;
        }

        /// <summary>
        /// Releases the observables and editor this class builds, then lets the base dispose
        /// CanAcceptCalibration.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _canAddPoint.Dispose();
                _canRemoveLastAddedPoint.Dispose();
                _lastAddedPoints.Dispose();
                _firstPointEditor.Dispose();
            }

            base.Dispose(disposing);
        }

        public override void AcceptCalibration()
        {
            EnsureInitialized();
            base.AcceptCalibration();
        }

        /// <summary>
        /// Clears the add history and every context's curve, takes back any gain offset, then lets
        /// the base clear the reference gain and calibrated flags.
        /// </summary>
        public override void Reset()
        {
            EnsureInitialized();
            _lastAddedPoints.Clear();

            foreach (var ctx in _group.InternalContexts)
            {
                ctx.EditableDacCurve.Clear();
            }

            // The editor's shown values are refreshed after the curves were cleared.
            _firstPointEditor.NotifyPropertiesChanged();

            ResetGainOffset();

            base.Reset();
        }

        /// <summary>
        /// Adds one point to every context in the selected range, or to none: all checks run in
        /// PreparePointsToAdd before any curve is changed, and the first failure is returned as is.
        /// </summary>
        public SignalCorrectionByPositionAddPointResult.ResultType AddPoint()
        {
            EnsureInitialized();

            // CanAddPoint is false when any context has reached MaximumPointQuantity or the first
            // angle lies past the last.
            if (!CanAddPoint.Value)
            {
                return SignalCorrectionByPositionAddPointResult.ResultType.MaximumPointCountReached;
            }

            List<int> insertionIndexes;
            List<float> pointAmplitudes;
            List<double> pointPositions;
            var resultType = PreparePointsToAdd(out insertionIndexes, out pointAmplitudes, out pointPositions);

            if (resultType != SignalCorrectionByPositionAddPointResult.ResultType.Success)
            {
                return resultType;
            }

            var referenceAmplitude = _group.ReferenceAmplitude.Value;
            var firstContextIndex = GetFirstContextIndex();
            var secondContextIndex = GetLastContextIndex();
            var totalBeamRefractedAngleRelativeToProbe = 0.0;
            var materialLongitudinalSpeed = _group.Velocity.TotalVelocity.Value;

            for (var contextIndex = firstContextIndex; contextIndex <= secondContextIndex; ++contextIndex)
            {
                var ctx = _group.InternalContexts[contextIndex];
                // The prepared lists start at zero, so context N maps to entry N -
                // firstContextIndex.
                var pointAmplitude = (float)pointAmplitudes[contextIndex - firstContextIndex];
                var pointPosition = pointPositions[contextIndex - firstContextIndex];
                var pointIndex = insertionIndexes[contextIndex - firstContextIndex];
                // Removes the gain offset from the measured amplitude by turning dB into a linear
                // factor 10^(dB/20), e.g. a 6 dB offset gives about 2.0, so 80 is stored as about
                // 40.
                pointAmplitude /= (float)Math.Pow(10, GainOffset.Value / 20);

                // The curve stores amplitude as a ratio to the group reference amplitude read when
                // the point is taken.
                ctx.EditableDacCurve.InsertPoint(pointIndex, pointPosition, pointAmplitude/referenceAmplitude);

                // Converts the full-path time to a half-path length in meters at the group
                // velocity and this context's refracted angle.
                var beamPathLength = ConversionUtils.Convert(pointPosition,
                                                             UnitType.Second, PathCorrectionType.Full,
                                                             AngleCorrectionType.None,
                                                             UnitType.Meter, PathCorrectionType.Half,
                                                             AngleCorrectionType.None,
                                                             materialLongitudinalSpeed, UnitType.MeterPerSecond,
                                                             ctx.BeamPositioning.RefractedAngleRelativeToProbe,
                                                             UnitType.Degree);
                // Despite its name, the sum collects path lengths in meters; it is averaged over
                // the contexts below.
                totalBeamRefractedAngleRelativeToProbe +=beamPathLength;
            }

            var pointInformationIndex = _lastAddedPoints.Count;
            // Average path length over the contexts touched, converted to the target unit of the
            // time-to-position converter.
            double averageBeamRefractedAngleRelativeToProbeInUiUnit = UnitUtils.Convert(
                totalBeamRefractedAngleRelativeToProbe / pointPositions.Count,
                UnitType.Meter, _timeToPositionConverter.TargetUnit);
            // Linear formations record one-based context IDs, other formations the selected
            // angles; RemoveLastAddedPoint later reads the entry's FirstContextIndex and
            // LastContextIndex.
            var firstAngle = _group.FormationType.IsLinear() ? _group.ContextCollection.FirstContextId + 1u : _firstAngleValue;
            var lastAngle = _group.FormationType.IsLinear() ? _group.ContextCollection.LastContextId + 1u : _lastAngleValue;
            var pointInfo = new AddedPoint(pointInformationIndex, firstAngle, lastAngle,
                                           averageBeamRefractedAngleRelativeToProbeInUiUnit,
                                           _timeToPositionConverter.TargetUnit, 0, insertionIndexes);
            _lastAddedPoints.Add(pointInfo);

            // Enables undo of this add; CanAddPoint is told to re-evaluate because point counts
            // changed.
            _canRemoveLastAddedPoint.SetValue(true);
            _canAddPoint.NotifyValuePropertyChanged();

            // The history holds at least this entry here, so acceptance becomes available.
            OnCalibrationChanged(_lastAddedPoints.Any());

            // The new point already accounts for the offset, so the gain goes back to its base and
            // the offset to 0.
            ResetGainOffset();
            return SignalCorrectionByPositionAddPointResult.ResultType.Success;
        }

        /// <summary>
        /// Undoes the newest add by removing, from each context it touched, the point at the index
        /// recorded when it was inserted; empty history makes this a no-op.
        /// </summary>
        public void RemoveLastAddedPoint()
        {
            EnsureInitialized();

            if (_lastAddedPoints.Count < 1)
            {
                return;
            }

            // CanRemoveLastAddedPoint goes false after one undo even if older entries remain; the
            // next AddPoint sets it again, while this method itself checks only the history count.
            _canRemoveLastAddedPoint.SetValue(false);

            var pointInformation = _lastAddedPoints.Last();
            _lastAddedPoints.RemoveAt(_lastAddedPoints.Count - 1);

            for (var ctxIdx = pointInformation.FirstContextIndex; ctxIdx <= pointInformation.LastContextIndex; ++ctxIdx)
            {
                var pointIdx = pointInformation.ContextPointIndexes[ctxIdx - pointInformation.FirstContextIndex];
                _group.InternalContexts[ctxIdx].EditableDacCurve.RemovePoint(pointIdx, true);
            }

            // Acceptance stays available only while some add remains in the history.
            OnCalibrationChanged(_lastAddedPoints.Any());
            ResetGainOffset();
        }

        /// <summary>
        /// Reads both envelopes once and builds, per selected context, the amplitude, the
        /// delay-corrected time position and the insertion index; at the first failing context it
        /// stops and returns that result, leaving the lists partly filled.
        /// </summary>
        private SignalCorrectionByPositionAddPointResult.ResultType PreparePointsToAdd(out List<int> insertionIndexes,
                                                                                       out List<float> pointAmplitudes,
                                                                                       out List<double> pointPositions)
        {
            var envelope = _envelopeGrabber.GrabEnvelope();
            var secondEnvelope = _envelopeGrabber.GrabSecondEnvelope();

            insertionIndexes = new List<int>();
            pointAmplitudes = new List<float>();
            pointPositions = new List<double>();
            var wedgeDelayInSeconds = UnitUtils.Convert(_group.WedgeDelay.Value, _group.WedgeDelay.Unit,
                                                        UnitType.Second);
            var result = SignalCorrectionByPositionAddPointResult.ResultType.Success;
            var firstContextIndex = GetFirstContextIndex();
            var lastContextIndex = GetLastContextIndex();

            for (var contextIndex = firstContextIndex; contextIndex <= lastContextIndex; ++contextIndex)
            {
                var ctx = _group.InternalContexts[contextIndex];
                // The first envelope supplies the amplitude, keyed by context ID.
                var pointAmplitude = envelope[new CScanDataIdentifier(ctx.ID, "")].Value;

                if (!IsAmplitudeWithinRange(pointAmplitude))
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.ResultOutOfRange;
                    break;
                }

                pointAmplitudes.Add(pointAmplitude);
                var secondPointAmplitude = secondEnvelope[new CScanDataIdentifier(ctx.ID, "")].Value; // 新增第二张CData的幅值
                // The second envelope's value is used as a time in seconds and must not fall below
                // the minimum delay the TCG capabilities allow.
                if (!IsPositionWithinRange(secondPointAmplitude))
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.ResultOutOfRange;
                    break;
                }

                var beamDelayInSeconds = UnitUtils.Convert(ctx.BeamDelay, UnitType.Microsecond, UnitType.Second);
                // Removes wedge and beam delay from the raw time; the result is what gets inserted
                // as the point position.
                var pointPosition = secondPointAmplitude - (wedgeDelayInSeconds + beamDelayInSeconds);
                pointPositions.Add(pointPosition);
                int insertionIndex;

                // Checked against the context's DistanceAmplitudeCorrection curve, while AddPoint
                // inserts into EditableDacCurve.
                if (!TryGetPointInsertionIndex(pointPosition, ctx.DistanceAmplitudeCorrection, out insertionIndex))
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.ResultConflictingPosition;
                    break;
                }

                // Index 0 means the new time lies before the curve's first point; such points are
                // refused.
                if (insertionIndex == 0)
                {
                    result = SignalCorrectionByPositionAddPointResult.ResultType.CannotAddBeforeFirstPoint;
                    break;
                }

                insertionIndexes.Add(insertionIndex);
            }

            return result;
        }

        /// <summary>
        /// Allows 0 to 100 × _percentageModeFactor inclusive, e.g. 0 to 100 when percentageMode is
        /// 100.
        /// </summary>
        private bool IsAmplitudeWithinRange(double amplitude)
        {
            return amplitude >= 0 && amplitude <= 100.0 * _percentageModeFactor;
        }

        private bool IsPositionWithinRange(double position)
        {
            return position >= _tcgCapabilities.DelayOnMainBangMin;
        }

        /// <summary>
        /// Walks the points in order and returns the index of the first point later than the new
        /// time, or Count to append; returns false when the time is within MinimumTimeStep of an
        /// existing point. E.g. points at 10, 20, 30 µs with a new 25 µs give index 2, and 5 µs
        /// gives 0. The insertion keeps order only if the points are ascending by position.
        /// </summary>
        private bool TryGetPointInsertionIndex(double positionInSeconds, IReadOnlySizingCurve dacCurve, out int insertionIndex)
        {
            insertionIndex = 0;

            while (insertionIndex < dacCurve.Points.Count)
            {
                var currentPointPosition = dacCurve.Points[insertionIndex].Position;

                if (Comparison.AreApproximatelyEqual(currentPointPosition, positionInSeconds,
                                                     _tcgCapabilities.MinimumTimeStep))
                {
                    return false;
                }

                if (Comparison.IsSmallerThan(positionInSeconds, currentPointPosition))
                {
                    return true;
                }

                ++insertionIndex;
            }

            return true;
        }

        /// <summary>
        /// Scales the default threshold of gate A (ID 1) to the percentage mode; does nothing when
        /// the group has no gate with ID 1.
        /// </summary>
        private void InitializeGateA()
        {
            var gateA = _group.Gates.Values.FirstOrDefault(gate => gate.ID == 1u);

            if (gateA == null)
            {
                return;
            }

            gateA.Threshold.Value = DefaultValues.GateAThreshold * _percentageModeFactor;
        }

        private ObservableValue<bool> InitializeCanAddPoint()
        {
            // The value is computed by GetCanAddPoint; the angle setters and AddPoint call
            // NotifyValuePropertyChanged when its inputs change.
            return ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().SetValue(GetCanAddPoint, true).BuildResult();
        }

        /// <summary>
        /// True when every context is below the TCG point limit and the angle range is not
        /// reversed.
        /// </summary>
        private bool GetCanAddPoint()
        {
            return _group.InternalContexts.All(ctx =>
                    ctx.DistanceAmplitudeCorrection.Points.Count < _tcgCapabilities.MaximumPointQuantity) &&
                    IsAngleRangeValid();
        }

        private bool IsAngleRangeValid()
        {
            return _firstAngleValue <= _lastAngleValue;
        }

        private static ObservableValue<bool> InitializeCanRemoveLastAddedPoint()
        {
            // Read-only to outside code; only this class changes it through SetValue.
            return ValueBuilderPool.Instance.GetObservableValueBuilderInstance<bool>().SetValue(false).SetReadOnly(true).BuildResult();
        }

        /// <summary>
        /// Shows the first point's time as half-path distance in millimeters or inches, using the
        /// group velocity and the first context's refracted angle.
        /// </summary>
        private UltrasoundUnitConverter<double> GetFirstPointEditorUnitConverter(UnitSystem unitSystem, IContext firstContext)
        {
            var valueType = unitSystem == UnitSystem.Metric ? UnitType.Millimeter : UnitType.Inch;
            return new UltrasoundUnitConverter<double>(UnitType.Second, PathCorrectionType.Full,
                            AngleCorrectionType.None, valueType, PathCorrectionType.Half,
                            AngleCorrectionType.None,
                            _group.Velocity.TotalVelocity.Value, _group.Velocity.TotalVelocity.Unit,
                            firstContext.BeamPositioning.RefractedAngleRelativeToProbe, UnitType.Degree);
        }

        private DacPointEditor InitializeFirstPointEditor(IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
                                                          ISetupChangedEventRaiser setupChangedEventRaiser,
                                                          UnitSystem unitSystem)
        {
            // The editor edits the first context's first point but also receives every context
            // curve and this object as reporter, so its edits come back through OnDacChanged.
            var firstContext = _group.InternalContexts[0];
            var allCurves = GetAllCurves();
            var converter = GetFirstPointEditorUnitConverter(unitSystem, firstContext);

            return new DacPointEditor(firstContext.EditableDacCurve.EditablePoints[0],
                         firstContext.EditableDacCurve,
                         allCurves,
                         _tcgCapabilities,
                         converter,
                         amplitudeRatioToAmplitudeConverter,
                         setupChangedEventRaiser,
                        false,
                        this);
        }

        /// <summary>
        /// Lists each context's editable curve in context order.
        /// </summary>
        private IReadOnlyCollection<ISizingCurve> GetAllCurves()
        {
            var allCurves = new List<ISizingCurve>();

            for (var ctxIdx = 0; ctxIdx < _group.InternalContexts.Count; ++ctxIdx)
            {
                allCurves.Add(_group.InternalContexts[ctxIdx].EditableDacCurve);
            }

            return allCurves;
        }

        /// <summary>
        /// Linear formations use the first context ID stored in the collection as the index; other
        /// formations use the context whose angle is nearest FirstAngle.
        /// </summary>
        private int GetFirstContextIndex()
        {
            return _group.FormationType.IsLinear()
                       ? (int) _group.ContextCollection.FirstContextId
                       : GetContextIndexFromAngle(_firstAngle.Value);
        }

        private int GetLastContextIndex()
        {
            return _group.FormationType.IsLinear()
                       ? (int) _group.ContextCollection.LastContextId
                       : GetContextIndexFromAngle(_lastAngle.Value);
        }

        /// <summary>
        /// Picks the context whose refracted angle is nearest the given angle, e.g. angles 40, 41,
        /// 42 with 41.4 give the 41° context; on a tie the earlier context wins because OrderBy
        /// keeps order. The ID is returned and callers use it as an index into InternalContexts.
        /// </summary>
        private int GetContextIndexFromAngle(double angle)
        {
            return (int) _group.InternalContexts
                                .OrderBy(c => Math.Abs(angle - c.BeamPositioning.RefractedAngleRelativeToProbe))
                                .First().ID;
        }

        /// <summary>
        /// Range runs from the first to the last context's angle in the formation's angle step; the
        /// setter re-evaluates CanAddPoint because a first angle above the last disables adding.
        /// </summary>
        private SimpleNumericProperty<double> InitializeFirstAngle()
        {
            return new SimpleNumericProperty<double>(
                     () => _firstAngleValue,
                     value =>
                     {
                         _firstAngleValue = value;
                         _canAddPoint.NotifyValuePropertyChanged();
                     },
                     () => _group.InternalContexts.First().BeamPositioning.RefractedAngleRelativeToProbe,
                     () => _group.InternalContexts.Last().BeamPositioning.RefractedAngleRelativeToProbe,
                     IsContextControlReadOnly, UnitType.Degree, 1, GetAngleStep(), new[] { GetAngleStep() });
        }

        /// <summary>
        /// Same bounds and step as FirstAngle; its setter likewise refreshes CanAddPoint.
        /// </summary>
        private SimpleNumericProperty<double> InitializeLastAngle()
        {
            return new SimpleNumericProperty<double>(
                     () => _lastAngleValue,
                     value =>
                     {
                         _lastAngleValue = value;
                         _canAddPoint.NotifyValuePropertyChanged();
                     },
                     () => _group.InternalContexts.First().BeamPositioning.RefractedAngleRelativeToProbe,
                     () => _group.InternalContexts.Last().BeamPositioning.RefractedAngleRelativeToProbe,
                     IsContextControlReadOnly, UnitType.Degree, 1, GetAngleStep(), new[] { GetAngleStep() });
        }

        /// <summary>
        /// Setting an offset writes base gain plus offset to the group total gain; the bounds keep
        /// that sum inside the total gain's own limits, e.g. base 40 dB with a 0–80 dB gain gives
        /// -40 to +40.
        /// </summary>
        private SimpleNumericProperty<double> InitializeGainOffset()
        {
            return new SimpleNumericProperty<double>(
                     () => _gainOffsetValue,
                     value =>
                     {
                         _gainOffsetValue = value;
                         _group.GroupGain.TotalGain.Value = GetGroupGain();
                         _gainOffset.NotifyValuePropertyChanged();
                     },
                     GetGainOffsetMinimum, GetGainOffsetMaximum,
                     () => _group.GroupGain.TotalGain.IsReadOnly,
                     UnitType.Decibel, 1, 1, new[] { 0.1, 0.5, 1.0, 2.0, 6.0 });
        }

        /// <summary>
        /// Sectorial and compound formations use their refracted angle step; any other formation
        /// uses 1.
        /// </summary>
        private double GetAngleStep()
        {
            switch (_group.BeamGenerationParameters.BeamFormationType)
            {
                case FormationType.Sectorial:
                    return ((ISectorialBeamGenerationParameters) _group.BeamGenerationParameters).BeamRefractedAngleStep.Value;
                case FormationType.Compound:
                    return ((ICompoundBeamGenerationParameters) _group.BeamGenerationParameters).BeamRefractedAngleStep.Value;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Angle controls are editable only for sectorial or compound formations with more than one
        /// context.
        /// </summary>
        private bool IsContextControlReadOnly()
        {
            return !IsFormationSectorialOrCompound() || !DoesCurrentFormationHaveMoreThanOneContext();
        }

        private bool IsFormationSectorialOrCompound()
        {
            var formationType = _group.BeamFormationType.Value;
            return formationType == FormationType.Sectorial || formationType == FormationType.Compound;
        }

        private bool DoesCurrentFormationHaveMoreThanOneContext()
        {
            return _group.InternalContexts.Count > 1;
        }

        private double GetGroupGain()
        {
            return _baseGainValue + _gainOffsetValue;
        }

        private double GetGainOffsetMinimum()
        {
            return _group.GroupGain.TotalGain.Minimum - _baseGainValue;
        }

        private double GetGainOffsetMaximum()
        {
            return _group.GroupGain.TotalGain.Maximum - _baseGainValue;
        }

        /// <summary>
        /// Takes the offset back out of the total gain, zeros it and re-captures the base, so a
        /// later offset starts from the restored gain.
        /// </summary>
        private void ResetGainOffset()
        {
            var totalGain = _group.GroupGain.TotalGain;
            totalGain.Value -= _gainOffsetValue;

            _gainOffsetValue = 0.0;
            _baseGainValue = _group.GroupGain.TotalGain.Value;
            _gainOffset.NotifyValuePropertyChanged();
        }

        /// <summary>
        /// Any change reported by the point editor counts as a calibration change that can be
        /// accepted, whatever isDefaultCurve says.
        /// </summary>
        public void OnDacChanged(bool isDefaultCurve)
        {
            OnCalibrationChanged(true);
        }
    }
}
