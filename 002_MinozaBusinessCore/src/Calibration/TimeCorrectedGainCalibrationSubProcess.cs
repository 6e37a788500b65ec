/*
 * Keeps one gain-versus-time curve per context of a phased-array group and adds calibration points
 * to those curves from measured position and amplitude envelopes. The group's total gain is split
 * into a base part and a TCG part, and both are exposed as bounded values whose setters write
 * their sum back to the group. AddPoint normalizes the measured times and validates the whole
 * envelope first. It then computes and inserts one point per context, possibly lowering the group
 * gain and raising curve points to make up for it. On success it publishes a new observable result
 * and resets the TCG part to zero. Instances are built only through Create, which fills every
 * field the other members read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Data;
using Minoza.BusinessCore.Pipeline;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    internal class TimeCorrectedGainCalibrationSubprocess : ITimeCorrectedGainCalibrationSubprocess
    {
        #region Private Nested Class

        /// <summary>
        /// Pairs a context ID with its curve so that curves recomputed for other contexts can be
        /// written back into the result dictionary by key.
        /// </summary>
        private sealed class CurveWithId
        {
            public readonly uint Id;
            public readonly IReadOnlySizingCurve Curve;

            public CurveWithId(uint id, IReadOnlySizingCurve curve)
            {
                Id = id;
                Curve = curve;
            }
        }

        #endregion Private Nested Class

        #region Private Property

        private TimeCorrectedGainCapabilities _caps;
        /// <summary>
        /// Contexts this calibration works on, fixed by Create; AddPoint uses the values it
        /// receives as positions in this list, and result curves are keyed by each context's ID.
        /// </summary>
        private IReadOnlyList<IContext> _contexts;
        private bool _isPositionSynchroOnGateI;
        /// <summary>
        /// Multiplied by the point time and added to the interpolated curve gain when the signal
        /// limits are checked.
        /// </summary>
        private double _attenuationFactor;
        /// <summary>
        /// Backing values for BaseGain and TCGGain; their sum is what gets written to the group's
        /// total gain.
        /// </summary>
        private double _baseGainValue;
        private double _tcgGainValue;
        /// <summary>
        /// Latest calibration result; it is replaced as a whole on each change rather than edited
        /// in place.
        /// </summary>
        private ObservableValue<ITimeCorrectedGainCalibrationResult> _currentResult;
        private BoundedValue<double> _baseGain;
        private BoundedValue<double> _tcgGain;
        private readonly IDataPipelineScopeFactory _dataPipelineScopeFactory;

        #endregion Private Property

        #region Public Property

        public IPhasedArrayConventionalContextGroup TargetContextGroup { get; private set; }

        public IObservableValue<ITimeCorrectedGainCalibrationResult> CurrentResult
        {
            get { return _currentResult; }
        }

        public IBoundedValue<double> ReferenceAmplitude { get; private set; }

        public IBoundedValue<double> BaseGain
        {
            get { return _baseGain; }
        }

        public IBoundedValue<double> TCGGain
        {
            get { return _tcgGain; }
        }

        #endregion Public Property

        #region Constructor

        private TimeCorrectedGainCalibrationSubprocess(IDataPipelineScopeFactory dataPipelineScopeFactory)
        {
            _dataPipelineScopeFactory = dataPipelineScopeFactory;
        }


        /// <summary>
        /// Builds a result, and when resultToMerge is given, carries over its curves for contexts
        /// missing from resultCurves so that an update for a subset of contexts still yields every
        /// curve.
        /// </summary>
        private TimeCorrectedGainCalibrationResult CreateResult(bool isValid, IPhasedArrayConventionalContextGroup group,
                                                                IReadOnlyList<IContext> contexts,
                                                                IReadOnlyDictionary<uint, IReadOnlySizingCurve> resultCurves,
                                                                Func<double> generalGainAccessor, ITimeCorrectedGainCalibrationResult resultToMerge = null)
        {
            if(resultToMerge != null)
            {
                resultCurves = MergeCurves(resultCurves, resultToMerge.Curves);
            }
            return new TimeCorrectedGainCalibrationResult(isValid, group, contexts, resultCurves, generalGainAccessor, _dataPipelineScopeFactory);
        }

        /// <summary>
        /// On a key present in both dictionaries the entry from newCurves wins, and the output is
        /// ordered by key; for example new {2:A} and current {1:X, 2:Y} give {1:X, 2:A}.
        /// </summary>
        private static IReadOnlyDictionary<uint, IReadOnlySizingCurve> MergeCurves(IReadOnlyDictionary<uint, IReadOnlySizingCurve> newCurves,
                                                                                   IReadOnlyDictionary<uint, IReadOnlySizingCurve> currentCurves)
        {
            return newCurves.Concat(currentCurves.Where(c => !newCurves.ContainsKey(c.Key)))
                    .OrderBy(c => c.Key).ToDictionary(c => c.Key, c => c.Value);
        }

        #endregion Constructor

        #region Public Static Method

        /// <summary>
        /// A null contextIds means every context of the group is used, and the ID lookup into
        /// ContextCollection happens once here, up front.
        /// </summary>
        public static TimeCorrectedGainCalibrationSubprocess Create(TimeCorrectedGainCapabilities caps,
                                                                    IPhasedArrayConventionalContextGroup targetGroup,
                                                                    IEnumerable<uint> contextIds,
                                                                    bool isPositionSynchroOnGateI,
                                                                    IReadOnlyDictionary<uint, IReadOnlySizingCurve> initialCurves,
                                                                    double specimentAttenuationFactor,
                                                                    IDataPipelineScopeFactory dataPipelineScopeFactory)
        {
            var tcgProcess = new TimeCorrectedGainCalibrationSubprocess(dataPipelineScopeFactory) {
                                                                                                      _caps = caps,
                                                                                                      TargetContextGroup = targetGroup,
                                                                                                      _contexts = contextIds != null
                                                                                                                      ? contextIds.Select(
                                                                                                                                  contextId => targetGroup.ContextCollection[
                                                                                                                                                   contextId])
                                                                                                                                  .ToArray()
                                                                                                                      : null,
                                                                                                      _isPositionSynchroOnGateI =
                                                                                                          isPositionSynchroOnGateI,
                                                                                                      _attenuationFactor = specimentAttenuationFactor
                                                                                                  };
            if(tcgProcess._contexts == null)
            {
                tcgProcess._contexts = targetGroup.Contexts.ToArray();
            }

            IReadOnlyDictionary<uint, IReadOnlySizingCurve> curves;
            // With initial curves, each context takes its own curve if one is present, otherwise a
            // one-point curve at time 0 with the minimum point gain and a delay of 0.
            if(initialCurves != null && initialCurves.Count > 0)
            {
                curves = tcgProcess._contexts.ToDictionary(context => context.ID, context =>
                                                                                   {
                                                                                       IReadOnlySizingCurve curve;
                                                                                       return initialCurves.TryGetValue(context.ID, out curve)
                                                                                                  ? curve
                                                                                                  : new TimeCorrectedGainCurve(caps.Index,
                                                                                                                               Enumerable.Repeat(
                                                                                                                                              new SizingPoint(
                                                                                                                                                  0d,
                                                                                                                                                  caps.PointMinimumGain), 1),
                                                                                                                               0);
                                                                                   });
            }
            else
            {
                // Without initial curves, every context maps to this same default curve object.
                IReadOnlySizingCurve zeroPointCurve =
                    new TimeCorrectedGainCurve(caps.Index, Enumerable.Repeat(new SizingPoint(0d, caps.PointMinimumGain), 1), 0);
                curves = tcgProcess._contexts.ToDictionary(context => context.ID, context => zeroPointCurve);
            }

            // groupGain is the group's live total-gain value; the result accessor below reads its
            // current Value each time rather than a snapshot.
            var groupGain = targetGroup.GroupGain.TotalGain;
            tcgProcess._currentResult = new ObservableValueBuilder<ITimeCorrectedGainCalibrationResult>().SetValue(
                                                                                                              tcgProcess.CreateResult(true, targetGroup,
                                                                                                                                      tcgProcess._contexts,
                                                                                                                                      curves,
                                                                                                                                      () => groupGain.Value))
                                                                                                          .BuildResult();
            tcgProcess.ReferenceAmplitude = targetGroup.ReferenceAmplitude;

            // Starting split: the whole current total gain counts as base gain and the TCG part is
            // 0.
            tcgProcess._baseGainValue = groupGain.Value;
            // Base gain may span the full total-gain range; writes go through SetBaseGain.
            var baseGainBuilder = new BoundedValueBuilder<double>().SetFullBoundary(groupGain.Minimum, groupGain.Maximum)
                                                                   .SetUnitType(groupGain.Unit)
                                                                   .SetValue(() => tcgProcess._baseGainValue, tcgProcess.SetBaseGain);
            if(groupGain.HasValidResolution)
            {
                baseGainBuilder.SetFixedResolution(groupGain.Resolution);
            }
            tcgProcess._baseGain = baseGainBuilder.BuildResult();
            tcgProcess._tcgGainValue = 0;

            // TCG bounds are delegated, so they are recomputed on each query as the total-gain
            // range shifted by the base gain; with a range of 0 to 80 and a base of 30, TCG may go
            // from -30 to 50, which keeps base plus TCG inside the range.
            var tcgGainBuilder = new BoundedValueBuilder<double>().SetDelegatedBoundary(tcgProcess.GetTCGGainMinimum, tcgProcess.GetTCGGainMaximum)
                                                                  .SetUnitType(groupGain.Unit)
                                                                  .SetValue(() => tcgProcess._tcgGainValue, tcgProcess.SetTCGGain);
            if(groupGain.HasValidResolution)
            {
                tcgGainBuilder.SetFixedResolution(groupGain.Resolution);
            }
            tcgProcess._tcgGain = tcgGainBuilder.BuildResult();

            return tcgProcess;
        }

        private double GetGroupGain()
        {
            return _baseGainValue + _tcgGainValue;
        }

        /// <summary>
        /// The TCG bounds depend on the base gain, so they are refreshed after the group total is
        /// updated, while the TCG value itself stays the same.
        /// </summary>
        private void SetBaseGain(double value)
        {
            _baseGainValue = value;
            TargetContextGroup.GroupGain.TotalGain.Value = GetGroupGain();
            _tcgGain.SetValues(GetTCGGainMinimum(), GetTCGGainMaximum(), _tcgGainValue);
        }

        private double GetTCGGainMinimum()
        {
            return TargetContextGroup.GroupGain.TotalGain.Minimum - _baseGainValue;
        }

        private double GetTCGGainMaximum()
        {
            return TargetContextGroup.GroupGain.TotalGain.Maximum - _baseGainValue;
        }

        private void SetTCGGain(double value)
        {
            _tcgGainValue = value;
            TargetContextGroup.GroupGain.TotalGain.Value = GetGroupGain();
        }

        #endregion Public Static Method

        #region Public Method

        /// <summary>
        /// Returns a status together with the insert position found for each context handled; if a
        /// context fails midway, the list holds positions only up to and including that context.
        /// </summary>
        public (TimeCorrectedGainAddPointStatus, List<int>)  AddPoint(ICScanDataCollectionByContext positionEnvelope,
                                                                                            ICScanDataCollectionByContext amplitudeEnvelope,
                                                                                            IEnumerable<uint> contexts,
                                                                                            double absoluteICrossingInSeconds = 0)
        {
            var enumerable = contexts?.ToList();
            // The values in contexts are used as positions in _contexts, not matched against
            // context IDs; a null contexts argument means every context is handled.
            var dataContext = enumerable != null ? enumerable.Select(contextId => _contexts[(int)contextId]).ToList() : null;

            var newCurveIndexes = new List<int>();
            var conts = dataContext ?? _contexts;

            var contCount = conts.Count;
            // Group wedge delay in seconds; the beam delay of each context is read in microseconds
            // and converted the same way.
            var wedgeDelay = UnitUtils.Convert(TargetContextGroup.WedgeDelay.Value, TargetContextGroup.WedgeDelay.Unit, UnitType.Second);

            var positions = conts.Select(context =>
                                         {
                                             double wedgeDelayContext =
                                                 UnitUtils.Convert(context.BeamDelay, UnitType.Microsecond, UnitType.Second);
                                             double res = positionEnvelope[new CScanDataIdentifier(context.ID, "")].Value;

                                             if(_isPositionSynchroOnGateI)
                                                res -= absoluteICrossingInSeconds;
                                             else
                                                res -= wedgeDelayContext + wedgeDelay;
                                             return res;

                                         });  // normalize input in time
            var amplitudes = conts.Select(context => amplitudeEnvelope[new CScanDataIdentifier(context.ID, "")].Value);
            var newPointEnvelop = positions.Zip(amplitudes, (p, a) => new TimeAmplitude { Time = p, Amplitude = a}).ToArray();
            if(newPointEnvelop.Length != contCount)
            {
                throw new ArgumentException("Invalid envelop data");
            }

            // The reference amplitude is divided by each amplitude inside a logarithm, so it must
            // be strictly positive.
            if(Comparison.IsSmallerThanOrEqual(ReferenceAmplitude.Value, 0))
            {
                throw new ArgumentException("Reference amplitude must be a non null positive value");
            }

            var generalGain = GetGroupGain();
            // Curves of the handled contexts, in the same order as conts; entries are replaced
            // during the loop, and these replacements become visible only if the whole loop
            // succeeds.
            IReadOnlySizingCurve[] curves = conts.Select(context => _currentResult.Value.Curves[context.ID]).ToArray();

            var referenceAmplitude = ReferenceAmplitude.Value;
            // Every context is validated before any curve is touched, so a failure here leaves
            // everything unchanged.
            var status = ValidateBeforeAddPoint(conts, curves, newPointEnvelop, generalGain, _caps, referenceAmplitude, _attenuationFactor);

            if(status == TimeCorrectedGainAddPointStatus.NoError)
            {
                // Total dB by which the group gain will be lowered (negative) across all contexts,
                // or, when no lowering happens, the existing surplus of group gain over base gain.
                var groupGainOffset = 0d;

                for(var i = 0; i < contCount; i++)
                {
                    var newPoint = newPointEnvelop[i];

                    var points = curves[i].Points.ToList();
                    // Finds the first point strictly later than the new time. FirstOrDefault gives
                    // 0 when none exists, and the before-first check has already ruled out a real
                    // index of 0, so 0 here means append; for points at 0, 5 and 10 a time of 7
                    // gives 2, and a time of 12 gives 0, which becomes 3.
                    var insertIndex = Enumerable.Range(0, points.Count).FirstOrDefault(index => Comparison.IsSmallerThan(newPoint.Time, points[index].Position));
                    if(insertIndex == 0)
                    {
                        insertIndex = points.Count;
                    }

                    newCurveIndexes.Add(insertIndex);

                    var currentGain = CalculateCurrentGain(points, newPoint, insertIndex);
                    // The fallback is used only for an empty curve, where the insert position
                    // stays 0.
                    var prevPoint = insertIndex != 0 ? points[insertIndex - 1] : (IReadOnlySizingPoint)new SizingPoint(0, _caps.PointMinimumGain);
                    // dB needed to bring the measured amplitude to the reference, plus the gain
                    // the curve already applies at that time, plus the pending TCG gain, rounded
                    // to 0.1 dB; with reference 80, amplitude 40, current 10 and TCG 1 this is
                    // 6.02 + 10 + 1, which rounds to 17.0.
                    var gain = Math.Round(20 * Math.Log10(referenceAmplitude / newPointEnvelop[i].Amplitude) + currentGain + _tcgGainValue, 1);

                    // When the first point's gain is fixed, the compensating shift below leaves
                    // that point alone.
                    var nbFirstPointsToExclude = _caps.IsFirstPointGainFixed ? 1 : 0;
                    // May clamp gain up to the minimum point gain, lower groupGainOffset, and
                    // raise points on every handled curve, not only curve i.
                    status = ValidateAndAdjustResultGain(_caps, TargetContextGroup.GroupGain.TotalGain, ref gain, ref groupGainOffset, curves,
                                                         nbFirstPointsToExclude, _baseGain.Value);

                    if(status == TimeCorrectedGainAddPointStatus.NoError)
                    {
                        // Reloaded because the previous call may have replaced curves[i] with
                        // shifted points.
                        points = curves[i].Points.ToList();
                        prevPoint = insertIndex != 0 ? points[insertIndex - 1] : prevPoint;
                        // The slope is checked against the previous point and, if there is one,
                        // against the following point; in the second call the arguments are
                        // swapped so the time difference is next minus new.
                        status = ValidateCurveSlope(newPoint.Time, gain, prevPoint.Position, prevPoint.Value, _caps);

                        if(status == TimeCorrectedGainAddPointStatus.NoError && insertIndex < points.Count)
                        {
                            var secondPoint = points[insertIndex];
                            status = ValidateCurveSlope(secondPoint.Position, secondPoint.Value, newPoint.Time, gain, _caps);
                        }
                    }

                    if(status == TimeCorrectedGainAddPointStatus.NoError)
                    {
                        points = curves[i].Points.ToList();
                        points.Insert(insertIndex, new SizingPoint(newPoint.Time, gain));
                        curves[i] = new TimeCorrectedGainCurve(_caps.Index, points, curves[i].DelayInNanoseconds);
                    }
                    else
                    {
                        // The remaining contexts are skipped, and the changed curves array is
                        // discarded because the result is not updated.
                        break;
                    }
                }

                if(status == TimeCorrectedGainAddPointStatus.NoError)
                {
                    // New curves for the handled contexts, keyed by context ID.
                    var newCurves = conts.Zip(curves, (context, curve) => new { context, curve}).ToDictionary(x => x.context.ID, x => x.curve);
                    var resultTargetIDs = conts;
                    if(groupGainOffset < 0 && contexts != null)
                    {
                        // Need to compensate the correction done by group for the contexts to which the added tcg point doesn't belong
                        var (statusCollateral, collateralUpdatedCurves) = GetCollateralUpdatedCurves(dataContext.Select(c => c.ID).ToList(), -groupGainOffset);
                        if(statusCollateral != TimeCorrectedGainAddPointStatus.NoError)
                        {
                            // Returning to intial state by not decreasing gain and not adding the point
                            return (statusCollateral, newCurveIndexes);
                        }
                        // Raised curves of the other contexts overwrite their entries, so the
                        // result now covers every context in _contexts.
                        foreach(var curveIdWithCurve in collateralUpdatedCurves)
                        {
                            newCurves[curveIdWithCurve.Id] = curveIdWithCurve.Curve;
                        }
                        resultTargetIDs = _contexts;
                    }

                    // Captured as a fixed number for the result's gain accessor, unlike SetCurves,
                    // which reads the live base gain.
                    var generalGainValue = _baseGain.Value + groupGainOffset;
                    // Merging with the previous result keeps the curves of contexts that were not
                    // recomputed.
                    _currentResult.Value = (ITimeCorrectedGainCalibrationResult)CreateResult(true, TargetContextGroup, resultTargetIDs, newCurves,
                                                                                             () => generalGainValue, _currentResult.Value);
                    // Only a lowering is applied to the base gain; through SetBaseGain it also
                    // lowers the group total gain and shifts the TCG bounds. A positive offset
                    // affects only the value reported by the result.
                    if(groupGainOffset < 0)
                    {
                        _baseGain.Value += groupGainOffset;
                    }
                    // The pending TCG gain has already been folded into the new point's gain, so
                    // it is cleared, and the group total falls back to the base gain.
                    _tcgGain.Value = 0;
                }
            }

            return (status, newCurveIndexes);
        }

        /// <summary>
        /// All or nothing: the first curve that would exceed the maximum point gain stops the
        /// process, and no curves are returned.
        /// </summary>
        private (TimeCorrectedGainAddPointStatus, IReadOnlyList<CurveWithId>) GetCollateralUpdatedCurves(IReadOnlyList<uint> affectedContexts,
                                                                                                         double gainOffsetInDb)
        {
            var ret = new List<CurveWithId>();

            List<CurveWithId> collateralCurves = GetCollateralCurves(affectedContexts);
            foreach(var curveWithId in collateralCurves)
            {
                var (status, newCurve) = AugmentGainForCurve(curveWithId, gainOffsetInDb);
                if(status != TimeCorrectedGainAddPointStatus.NoError)
                {
                    return (status, null);
                }
                ret.Add(newCurve);
            }

            return (TimeCorrectedGainAddPointStatus.NoError, ret);
        }

        /// <summary>
        /// Curves of every context in _contexts whose ID is not in affectedContexts, in _contexts
        /// order, read from the current result.
        /// </summary>
        private List<CurveWithId> GetCollateralCurves(IReadOnlyList<uint> affectedContexts)
        {
            var curves = _currentResult.Value.Curves;
            var ret = new List<CurveWithId>();
            foreach(var context in _contexts)
            {
                if(affectedContexts.Contains(context.ID))
                {
                    continue;
                }

                var curveWithId = new CurveWithId(context.ID, curves[context.ID]);
                ret.Add(curveWithId);
            }

            return ret;
        }

        /// <summary>
        /// Add offset to the gain of the curve points
        /// </summary>
        private (TimeCorrectedGainAddPointStatus, CurveWithId) AugmentGainForCurve(CurveWithId curveWithId, double gainOffsetInDb)
        {
            var curve = curveWithId.Curve;
            var pointsInCurve = new List<IReadOnlySizingPoint>(curve.Points.Count);
            foreach(IReadOnlySizingPoint p in curve.Points)
            {
                // A point at time 0 with gain 0 keeps its gain, and every other point is shifted;
                // only the upper gain limit is checked.
                double newGain = Comparison.AreApproximatelyEqual(p.Position, 0) && Comparison.AreApproximatelyEqual(p.Value, 0)
                                     ? p.Value
                                     : p.Value + gainOffsetInDb;
                if(Comparison.IsGreaterThan(newGain, _caps.PointMaximumGain))
                {
                    return (TimeCorrectedGainAddPointStatus.ResultGainTooHigh, null);
                }
                var pointInCurve = new SizingPoint(p.Position, newGain);
                pointsInCurve.Add(pointInCurve);
            }
            // The rebuilt curve keeps the original capability index and delay.
            var newCurve = new TimeCorrectedGainCurve(curve.CapabilityIndex, pointsInCurve, curve.DelayInNanoseconds);
            var newCurveWithId = new CurveWithId(curveWithId.Id, newCurve);
            return (TimeCorrectedGainAddPointStatus.NoError, newCurveWithId);
        }

        #endregion Public Method

        #region Private Static Method

        /// <summary>
        /// Gain the curve currently applies at the new point's time. Before the first point this is
        /// the minimum point gain, after the last point it is the last point's gain, and between
        /// two points it is found by linear interpolation; points (2, 10) and (6, 18) at time 4
        /// give slope 2, origin 6, and gain 14.
        /// </summary>
        private double CalculateCurrentGain(IReadOnlyList<IReadOnlySizingPoint> points, TimeAmplitude newPoint, int insertIndex)
        {
            if(insertIndex == 0)
            {
                return _caps.PointMinimumGain;
            }

            if(points.Count == insertIndex)
            {
                return points[insertIndex - 1].Value;
            }

            var nextPoint = points[insertIndex];
            var prevPoint = points[insertIndex - 1];
            var prevPointCoefLin = (nextPoint.Value - prevPoint.Value) / (nextPoint.Position - prevPoint.Position);
            var origin = nextPoint.Value - prevPointCoefLin * nextPoint.Position;

            return prevPointCoefLin * newPoint.Time + origin;
        }

        /// <summary>
        /// Checks run in a fixed order, and the first one that fails gives the status.
        /// </summary>
        private static TimeCorrectedGainAddPointStatus ValidateBeforeAddPoint(IReadOnlyList<IContext> contexts,
                                                                              IReadOnlyList<IReadOnlySizingCurve> curves,
                                                                              IReadOnlyList<TimeAmplitude> envelop, double generalGain,
                                                                              ITimeCorrectedGainCapabilities caps, double referenceAmplitude, double specimentAttenuationFactor)
        {
            // Only the first curve's point count is compared, and only for equality with the
            // maximum.
            if(curves.First().Points.Count() == caps.MaximumPointQuantity)
            {
                return TimeCorrectedGainAddPointStatus.MaximumPointCountReached;
            }

            // Each amplitude must be greater than 0 and at most 100.
            if(envelop.Any(p => Comparison.IsSmallerThanOrEqual(p.Amplitude, 0)))
            {
                return TimeCorrectedGainAddPointStatus.AmplitudeLessThanMinimum;
            }

            if(envelop.Any(p => Comparison.IsGreaterThan(p.Amplitude, 100)))
            {
                return TimeCorrectedGainAddPointStatus.AmplitudeGreaterThanMaximum;
            }

            // An empty curve is treated as if its first point were at time 0.
            if(curves.Select(r => r.Points.FirstOrDefault() ?? new SizingPoint(0, 0))
                     .Zip(envelop, (firstPoint, newPoint) => Comparison.IsSmallerThan(newPoint.Time, firstPoint.Position)).Any(b => b))
            {
                return TimeCorrectedGainAddPointStatus.CannotAddPointBeforeFirst;
            }

            if(IsSignalTooLow(contexts, curves, envelop, generalGain, referenceAmplitude, specimentAttenuationFactor, caps.HardwareMaximumGain))
            {
                return TimeCorrectedGainAddPointStatus.SignalTooLow;
            }

            if(IsSignalTooHigh(contexts, curves, envelop, generalGain, referenceAmplitude, specimentAttenuationFactor))
            {
                return TimeCorrectedGainAddPointStatus.SignalTooHigh;
            }

            return TimeCorrectedGainAddPointStatus.NoError;
        }

        /// <summary>
        /// Three outcomes are possible. A gain above the maximum fails. A gain below the minimum is
        /// raised to the minimum and the group gain is lowered by the same delta, with every point
        /// of every handled curve raised by that delta. Otherwise the offset is filled from the
        /// current group gain if it is still zero. For example, with a minimum of 0, a gain of -3,
        /// a group value of 40 and no prior offset, 37 must be within the group bounds; then points
        /// rise by 3, the gain becomes 0 and the offset becomes -3.
        /// </summary>
        private static TimeCorrectedGainAddPointStatus ValidateAndAdjustResultGain(ITimeCorrectedGainCapabilities caps,
                                                                                   IBoundedValue<double> groupGain,
                                                                                   ref double newPointGain, ref double groupGainOffset,
                                                                                   IList<IReadOnlySizingCurve> inOutCurves,
                                                                                   int nbFirstPointsToExclude, double baseGain)
        {
            if(Comparison.IsGreaterThan(newPointGain, caps.PointMaximumGain))
            {
                return TimeCorrectedGainAddPointStatus.ResultGainTooHigh;
            }

            if(Comparison.IsSmallerThan(newPointGain, caps.PointMinimumGain))
            {
                var delta = caps.PointMinimumGain - newPointGain;
                // Includes the lowering already decided for earlier contexts in this same call.
                var newGroupGain = groupGain.Value + groupGainOffset - delta;

                if(Comparison.IsSmallerThan(newGroupGain, groupGain.Minimum) || Comparison.IsGreaterThan(newGroupGain, groupGain.Maximum))
                {
                    return TimeCorrectedGainAddPointStatus.ResultGainTooLow;
                }

                // This range check covers all points, including the first one, even when the first
                // point is later excluded from the shift.
                if(inOutCurves.Any(curve => curve.Points.Select(point => point.Value + delta).Any(gain => Comparison.IsSmallerThan(gain, caps.PointMinimumGain) || Comparison.IsGreaterThan(gain, caps.PointMaximumGain))))
                {
                    return TimeCorrectedGainAddPointStatus.ResultGainTooLow;
                }

                newPointGain = caps.PointMinimumGain;
                groupGainOffset -= delta;

                for(var i = 0; i < inOutCurves.Count; i++)
                {
                    var curve = inOutCurves[i];

                    var points = curve.Points.ToList();
                    for(var j = nbFirstPointsToExclude; j < points.Count; j++)
                    {
                        var point = points[j];
                        points[j] = new SizingPoint(point.Position, point.Value + delta);
                    }

                    inOutCurves[i] = new TimeCorrectedGainCurve(caps.Index, points, curve.DelayInNanoseconds);
                }
            }
            else if(Comparison.AreApproximatelyEqual(groupGainOffset, 0))
            {
                // Keep the existing group gain offset
                groupGainOffset = (groupGain.Value - baseGain) > 0 ? (groupGain.Value - baseGain): 0;
            }
            return TimeCorrectedGainAddPointStatus.NoError;
        }

        /// <summary>
        /// The new point must come at least MinimumTimeStep after the other point, and its gain
        /// must stay within MaximumSlope per unit of time of that point's gain; with a time
        /// difference of 2 and a slope of 3, the gain must be within ±6 of the other point. A
        /// negative time difference always fails.
        /// </summary>
        private static TimeCorrectedGainAddPointStatus ValidateCurveSlope(double newPointTime, double newGain, double previousPointTime,
                                                                          double previousPointGain,
                                                                          ITimeCorrectedGainCapabilities caps)
        {
            double diff = newPointTime - previousPointTime;
            double maxDiff = Math.Abs(diff) * caps.MaximumSlope;
            double minLimit = previousPointGain - maxDiff;
            double maxLimit = previousPointGain + maxDiff;

            if(Comparison.IsSmallerThan(diff, caps.MinimumTimeStep) || Comparison.IsGreaterThan(newGain, maxLimit) ||
               Comparison.IsSmallerThan(newGain, minLimit))
            {
                return TimeCorrectedGainAddPointStatus.ResultInvalidSlop;
            }

            return TimeCorrectedGainAddPointStatus.NoError;
        }

        /// <summary>
        /// Uses the context with the weakest amplitude, taking the first one on ties; the signal is
        /// too low when that context would need more total gain than the hardware maximum.
        /// </summary>
        private static bool IsSignalTooLow(IReadOnlyList<IContext> contexts, IReadOnlyList<IReadOnlySizingCurve> curves,
                                           IReadOnlyList<TimeAmplitude> newPointEnvelop, double generalGain,
                                           double referenceAmplitude, double specimentAttenuationOffset, double moduleMaxGain)
        {
            var indexOfContextWithMinAmplitude = Enumerable.Range(0, contexts.Count).Aggregate(-1, (curMin, i) =>
                                                                                                                        curMin < 0 ||
                                                                                                                        newPointEnvelop[i]
                                                                                                                           .Amplitude <
                                                                                                                        newPointEnvelop[curMin]
                                                                                                                           .Amplitude
                                                                                                                            ? i
                                                                                                                            : curMin);

            return Comparison.IsGreaterThan(ComputeTotalGainAtIndex(curves[indexOfContextWithMinAmplitude],
                                                                    newPointEnvelop[indexOfContextWithMinAmplitude], generalGain,
                                                                    contexts[indexOfContextWithMinAmplitude].GainOffset.Value, referenceAmplitude,
                                                                    specimentAttenuationOffset), moduleMaxGain);
        }

        /// <summary>
        /// Uses the context with the strongest amplitude, taking the first one on ties; the signal
        /// is too high when that context's total gain would drop below 0.
        /// </summary>
        private static bool IsSignalTooHigh(IReadOnlyList<IContext> contexts, IReadOnlyList<IReadOnlySizingCurve> curves,
                                            IReadOnlyList<TimeAmplitude> newPointEnvelop, double generalGain,
                                            double referenceAmplitude, double specimentAttenuationOffset)
        {
            var indexOfContextWithMaxAmplitude = Enumerable.Range(0, contexts.Count).Aggregate(-1, (curMax, i) =>
                                                                                                                  curMax < 0 ||
                                                                                                                  newPointEnvelop[i].Amplitude >
                                                                                                                  newPointEnvelop[curMax].Amplitude
                                                                                                                      ? i
                                                                                                                      : curMax);
            return Comparison.IsSmallerThan(ComputeTotalGainAtIndex(curves[indexOfContextWithMaxAmplitude],
                                                                    newPointEnvelop[indexOfContextWithMaxAmplitude], generalGain,
                                                                    contexts[indexOfContextWithMaxAmplitude].GainOffset.Value, referenceAmplitude,
                                                                    specimentAttenuationOffset), 0);
        }

        /// <summary>
        /// Sum of the general gain, the context's own gain offset, the gain the curve applies at
        /// that time including attenuation, and the dB correction to reach the reference amplitude.
        /// </summary>
        private static double ComputeTotalGainAtIndex(IReadOnlySizingCurve curve, TimeAmplitude newPoint, double generalGain,
                                                      double contextGainOffset, double referenceAmplitude, double specimentAttenuationOffset)
        {
            var gainInCurve = ComputeAppliedGain(curve, newPoint.Time, specimentAttenuationOffset);
            var amplitude = newPoint.Amplitude;
            var gainCorrection = 20 * Math.Log10(referenceAmplitude / amplitude);

            return generalGain + contextGainOffset + gainInCurve + gainCorrection;
        }

        /// <summary>
        /// Finds the last point at or before pos; if there is none, the reversed search returns 0.
        /// The gain is interpolated toward the next point, or held at the last point's value, then
        /// pos times the attenuation factor is added. With points (0, 0) and (10, 20), a pos of 5
        /// and a factor of 1, the result is 10 + 5 = 15.
        /// </summary>
        private static double ComputeAppliedGain(IReadOnlySizingCurve curve, double pos, double specimentAttenuationOffset)
        {
            var points = curve.Points.ToArray();

            if(points.Length == 0)
            {
                points = new IReadOnlySizingPoint[1] {new SizingPoint(0, 0)};
            }

            var index = Enumerable.Range(0, points.Length).Reverse().FirstOrDefault(i => Comparison.IsSmallerThanOrEqual(points[i].Position, pos));

            double gain;
            if(index == points.Length - 1)
            {
                gain = points[index].Value;
            }
            else
            {
                double coef = (points[index + 1].Value - points[index].Value) / (points[index + 1].Position - points[index].Position);
                gain = (pos - points[index].Position) * coef + points[index].Value;
            }

            gain += pos * specimentAttenuationOffset;
            return gain;
        }

        #endregion Private Static Method

        #region Private Struct

        private struct TimeAmplitude
        {
            public double Time;
            public double Amplitude;
        }

        #endregion Private Struct

        /// <summary>
        /// Replaces the curves given and keeps the current ones for all other contexts; this
        /// result's gain accessor reads the live base gain.
        /// </summary>
        public void SetCurves(IReadOnlyDictionary<uint, IReadOnlySizingCurve> curves)
        {
            _currentResult.Value = (ITimeCorrectedGainCalibrationResult)CreateResult(true, TargetContextGroup, _contexts, curves,
                                                                                     () => _baseGain.Value, _currentResult.Value);
        }
    }
}
