/*
 * Edits the DAC curves of a context group through one DacPointEditor for each point of the current
 * context's curve. Edits land on the affected curves. When modification by context is on, that is
 * just the current context's curve; otherwise it is every context's curve, edited at the same
 * indexes. After each structural change (append, insert, remove, clear), the point editors are
 * rebuilt, and then CanAddPoint, the DAC-changed reporter and the setup-changed raiser are
 * notified. The editor is also the move reporter for its own point editors, so moving a point
 * refreshes its neighbours' limits before the move is passed on.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using Comparison = BaseUtil.Net.Math.Comparison;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Setup;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Sizing;
using Minoza.Model.UltrasoundTechnology.Sizing.Dac;

namespace Minoza.BusinessCore.Calibration.Dac
{
    internal sealed class DistanceAmplitudeCorrectionEditor : IDistanceAmplitudeCorrectionEditor, IDisposable, IPointMovedReporter
    {
        public IObservableReadOnlyList<ISizingPointEditor> Points { get { return _pointEditors; } }
        public IValueProperty<bool> CanAddPoint { get { return _canAddPointProperty; } }
        public IValueProperty<bool> IsModificationByContext { get { return _isModificationByContextProperty; } }

        public DistanceAmplitudeCorrectionEditor(IGroup modelGroup,
                                                 IInternalPhasedArrayConventionalContextGroup group,
                                                 int contextIndex,
                                                 ITimeCorrectedGainCapabilities tcgCapabilities,
                                                 IUnitConverter<double> timeToPositionConverter,
                                                 IUnitConverter<double> amplitudeRatioToAmplitudeConverter,
                                                 ISetupChangedEventRaiser setupChangedEventRaiser,
                                                 bool isReadOnly,
                                                 IDacChangedReporter dacChangedReporter = null,
                                                 IPointMovedReporter pointMovedReporter = null)
        {
            _modelGroup = modelGroup;
            _group = group;
            _tcgCapabilities = tcgCapabilities;
            _timeToPositionConverter = timeToPositionConverter;
            _amplitudeRatioToAmplitudeConverter = amplitudeRatioToAmplitudeConverter;
            _setupChangedEventRaiser = setupChangedEventRaiser;
            _isReadOnly = isReadOnly;
            _nullableDacChangedReporter = dacChangedReporter;
            _nullablePointMovedReporter = pointMovedReporter;

            // This call must run before the properties are built, because it sets
            // _currentContextDac and the affected curves that they read.
            InitializeContext(contextIndex);

            _canAddPointProperty = CreateCanAddPointProperty();
            _isModificationByContextProperty = CreateIsModificationByContext();
        }

        /// <summary>
        /// Each curve gets its new point after its own last point, so curves of different lengths
        /// all grow at their end. A curve that is already full is skipped by the static
        /// InsertPointAfter.
        /// </summary>
        public void AppendPoint()
        {
            if (!CanAddPoint.Value)
            {
                return;
            }

            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                int lastPointIndex = sizingCurve.Points.Count - 1;

                DistanceAmplitudeCorrectionEditor.InsertPointAfter(sizingCurve, _tcgCapabilities, lastPointIndex);
            }
            UpdatePoints();
            OnCurveChanged();
        }
        /// <summary>
        /// Places the new point using GetNextAvailablePosition and copies the ratio of the point
        /// just before it. When the curve is already at MaximumPointQuantity, it returns −1 and
        /// inserts nothing.
        /// </summary>
        private static int InsertPointAfter(ISizingCurve sizingCurve, ITimeCorrectedGainCapabilities tcgCapabilities, int pointIndex)
        {
            double newPositionInSeconds = DistanceAmplitudeCorrectionEditor.GetNextAvailablePosition(sizingCurve, tcgCapabilities, pointIndex, out int insertionIndex);
            double newAmplitudeRatio = DistanceAmplitudeCorrectionEditor.GetAmplitudeRatioForNewPoint(sizingCurve, insertionIndex - 1);
            if (sizingCurve.Points.Count >= tcgCapabilities.MaximumPointQuantity)
            {
                return -1;
            }
            sizingCurve.InsertPoint(insertionIndex, newPositionInSeconds, newAmplitudeRatio);
            return insertionIndex;
        }

        /// <summary>
        /// Returns the new index in the current context's curve. It returns −1 if that curve was
        /// full, and returns pointIndex unchanged when no curve can take a point.
        /// </summary>
        public int InsertPointAfter(int pointIndex)
        {
            if (!CanAddPoint.Value)
            {
                return pointIndex;
            }

            int currentPointIndex = 0;
            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                int newPointIndex = DistanceAmplitudeCorrectionEditor.InsertPointAfter(sizingCurve, _tcgCapabilities, pointIndex);
                if (ReferenceEquals(_currentContextDac, sizingCurve))
                {
                    currentPointIndex = newPointIndex;
                }
            }
            UpdatePoints();
            OnCurveChanged();
            return currentPointIndex;
        }

        public void RemovePoint(int pointIndex)
        {
            bool isCurveChanged = false;
            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                // Each curve raises its own Changed event. The editors are rebuilt and
                // notifications sent only if at least one curve really lost a point.
                isCurveChanged |= DistanceAmplitudeCorrectionEditor.InternalRemovePoint(sizingCurve, pointIndex, true);
            }

            if (isCurveChanged)
            {
                UpdatePoints();
                OnCurveChanged();
            }
        }

        public void RemoveAllSelectedPoints()
        {
            // The indexes come from the current context's editors and are applied unchanged to
            // every affected curve.
            IReadOnlyCollection<int> pointIndexesSortedInDescendingOrder = GetPointIndexForRemoval();

            bool isCurveChanged = false;
            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                isCurveChanged |= DistanceAmplitudeCorrectionEditor.InternalRemovePoints(sizingCurve, pointIndexesSortedInDescendingOrder);
            }

            if (isCurveChanged)
            {
                UpdatePoints();
            }
        }

        public void Clear()
        {
            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                sizingCurve.Clear();
            }
            UpdatePoints();
            OnCurveChanged();
        }

        /// <summary>
        /// An out-of-range index leaves the current context as it was, but CanAddPoint is still
        /// re-announced.
        /// </summary>
        public void SetContextIndex(int contextIndex)
        {
            InitializeContext(contextIndex);
            _canAddPointProperty.NotifyValuePropertyChanged();
        }

        private void InitializeContext(int contextIndex)
        {
            if ((contextIndex < 0) || (contextIndex >= _group.InternalContexts.Count))
            {
                return;
            }

            // The point editors and the affected curves both depend on this curve, so they are
            // refreshed next, in that order.
            _currentContextDac = _group.InternalContexts[contextIndex].EditableDacCurve;
            UpdateAffectedCurves();
            UpdatePoints();
        }

        /// <summary>
        /// Only the moved point's neighbours have limits that depend on it: the previous point's
        /// maximum and the next point's minimum. Indexes outside the list are ignored.
        /// </summary>
        public void OnPositionChanged(ISizingPointEditor movedPoint)
        {
            int index = _pointEditors.IndexOf(movedPoint);
            UpdateMaximumPositionLimit(index - 1);
            UpdateMinimumPositionLimit(index + 1);

            _nullablePointMovedReporter?.OnPositionChanged(movedPoint);
        }

        public void Dispose()
        {
            DisposePointEditors();
            _pointEditors.Dispose();
        }

        private IReadOnlyCollection<int> GetPointIndexForRemoval()
        {
            // The editor list mirrors the current curve's points in order, so an editor's position
            // in the list is its point index.
            List<int> pointIndexes = new List<int>();
            for (int index = 0; index < _pointEditors.Count; index++)
            {
                DacPointEditor pointEditor = _pointEditors[index];
                if (pointEditor.IsSelectedForDeletion.Value)
                {
                    pointIndexes.Add(index);
                }
            }
            // Sort in descending order
            // Otherwise, we would invalidate part of the collection (you cannot remove point 1, then point 2...)
            return pointIndexes.Distinct().OrderByDescending(p => p).ToList();
        }

        private static bool InternalRemovePoint(ISizingCurve sizingCurve, int pointIndex, bool raiseChanged)
        {
            return sizingCurve.RemovePoint(pointIndex, raiseChanged);
        }

        private void UpdateMaximumPositionLimit(int pointIndex)
        {
            if ((pointIndex < 0) || (pointIndex >= _pointEditors.Count))
            {
                return;
            }

            DacPointEditor pointEditor = _pointEditors[pointIndex];
            pointEditor.UpdateMaximumPositionLimit();
        }
        private void UpdateMinimumPositionLimit(int pointIndex)
        {
            if ((pointIndex < 0) || (pointIndex >= _pointEditors.Count))
            {
                return;
            }

            DacPointEditor pointEditor = _pointEditors[pointIndex];
            pointEditor.UpdateMinimumPositionLimit();
        }

        /// <summary>
        /// Changed is suppressed for each single removal and raised once at the end, if any removal
        /// succeeded.
        /// </summary>
        private static bool InternalRemovePoints(ISizingCurve sizingCurve, IEnumerable<int> pointIndexes)
        {
            bool isCurveChanged = false;
            foreach (int pointIndex in pointIndexes)
            {
                isCurveChanged |= DistanceAmplitudeCorrectionEditor.InternalRemovePoint(sizingCurve, pointIndex, false);
            }

            if (isCurveChanged)
            {
                sizingCurve.RaiseChanged();
            }
            return isCurveChanged;
        }

        /// <summary>
        /// The value is computed on each read and there is no setter, so every change that affects
        /// it must be followed by NotifyValuePropertyChanged.
        /// </summary>
        private SimpleValueProperty<bool> CreateCanAddPointProperty()
        {
            Func<bool> getValueForModel = GetCanAddPoint;

            Func<bool> hasSetAccess = () => true;

            return new SimpleValueProperty<bool>(getValueForModel, setValue: null, hasSetAccess);
        }
        private SimpleValueProperty<bool> CreateIsModificationByContext()
        {
            return new SimpleValueProperty
            <bool>(
                getValue: () => _modelGroup.IsSizingModificationByContext,
                setValue: value =>
                                  {
                                      // The affected-curve list is rebuilt in place, and the
                                      // existing point editors are pointed at it again so their
                                      // next edits go to the new set.
                                      _modelGroup.IsSizingModificationByContext = value;
                                      UpdateAffectedCurves();
                                      foreach (DacPointEditor pointEditor in _pointEditors)
                                      {
                                          pointEditor.UpdateAffectedCurves(_affectedSizingCurves);
                                      }
                                      _canAddPointProperty.NotifyValuePropertyChanged();
                                  },
                isReadonly: () => _isReadOnly
            );
        }

        /// <summary>
        /// It returns true as soon as any affected curve has room. For example, with a maximum of
        /// 16 and curves holding 16 and 10 points, it is true and only the second curve grows.
        /// </summary>
        private bool GetCanAddPoint()
        {
            if (_isReadOnly)
            {
                return false;
            }

            foreach (ISizingCurve sizingCurve in _affectedSizingCurves)
            {
                if (sizingCurve.Points.Count < _tcgCapabilities.MaximumPointQuantity)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compute the next available position, taking into account valid range, and insertion of a point in the middle of existing points 
        /// </summary>
        /// <param name="fromPointIndex">Index of the first point with position used as referential.
        /// This index is returned when calling <see cref="DistanceAmplitudeCorrectionEditor.InsertPointAfter"/>.</param>
        /// <param name="insertionIndex">Calculated index at which the position must be inserted in the point
        /// collection to keep the points sorted by increasing position.</param>
        [SuppressMessage("StyleCop.CSharp.SpacingRules", "SA1009:ClosingParenthesisMustBeSpacedCorrectly", Justification = "Reviewed. Suppression is OK here.")]
        private static double GetNextAvailablePosition(IReadOnlySizingCurve sizingCurve, ITimeCorrectedGainCapabilities tcgCapabilities, int fromPointIndex, out int insertionIndex)
        {
            if (sizingCurve.Points.Count == 0)
            {
                insertionIndex = 0;
                return tcgCapabilities.DelayOnMainBangMin;
            }

            double nextAvailablePosition = sizingCurve.Points[fromPointIndex].Position + tcgCapabilities.MinimumTimeStep;

            insertionIndex = fromPointIndex + 1;
            while (insertionIndex < sizingCurve.Points.Count)
            {
                double positionInSeconds = sizingCurve.Points[insertionIndex].Position;

                if (Comparison.IsSmallerThan(nextAvailablePosition, positionInSeconds, tcgCapabilities.MinimumTimeStep))
                {
                    break;
                }
                nextAvailablePosition = positionInSeconds + tcgCapabilities.MinimumTimeStep;
                insertionIndex++;
            }
            return nextAvailablePosition;
        }

        /// <summary>
        /// An empty curve gets the fixed first-point ratio of 1. Otherwise the new point takes the
        /// ratio of the point before it, so the curve's shape does not change.
        /// </summary>
        private static double GetAmplitudeRatioForNewPoint(IReadOnlySizingCurve sizingCurve, int previousPointIndex)
        {
            if (sizingCurve.Points.Count == 0)
            {
                return DacValidator.AmplitudeRatioForFirstPoint;
            }

            return sizingCurve.Points[previousPointIndex].Value;
        }

        private void UpdatePoints()
        {
            // This builds one editor per point of the current context's curve only, even when
            // several curves are affected.
            IEnumerable<DacPointEditor> editors = _currentContextDac.EditablePoints.Select(CreateDacPointEditor);

            // The old editors are disposed before the list contents are replaced, so their
            // properties are released.
            DisposePointEditors();
            _pointEditors.Swap(editors);
        }
        private DacPointEditor CreateDacPointEditor(ISizingPoint dacPoint)
        {
            // Each editor shares this editor's affected-curve list and reports its moves back
            // here.
            return new DacPointEditor(dacPoint, _currentContextDac, _affectedSizingCurves, _tcgCapabilities, _timeToPositionConverter, _amplitudeRatioToAmplitudeConverter, _setupChangedEventRaiser, _isReadOnly, _nullableDacChangedReporter, this);
        }
        private void DisposePointEditors()
        {
            foreach (DacPointEditor pointEditor in _pointEditors)
            {
                pointEditor.Dispose();
            }
        }

        private void OnCurveChanged()
        {
            _canAddPointProperty.NotifyValuePropertyChanged();
            _nullableDacChangedReporter?.OnDacChanged(_currentContextDac.IsDefaultCurve());
            // The setup-changed event comes last, after CanAddPoint and the DAC state have been
            // updated.
            _setupChangedEventRaiser.RaiseSetupChangedEvent();
        }

        private void UpdateAffectedCurves()
        {
            // The same List instance is cleared and refilled, so point editors that hold it see
            // the new contents without being given it again.
            _affectedSizingCurves.Clear();
            if (_modelGroup.IsSizingModificationByContext)
            {
                _affectedSizingCurves.Add(_currentContextDac);
            }
            else
            {
                foreach (IInternalContext internalContext in _group.InternalContexts)
                {
                    _affectedSizingCurves.Add(internalContext.EditableDacCurve);
                }
            }
        }

        private readonly Model.UltrasoundTechnology.IGroup _modelGroup;
        private readonly IInternalPhasedArrayConventionalContextGroup _group;
        private readonly ITimeCorrectedGainCapabilities _tcgCapabilities;
        private readonly IUnitConverter<double> _timeToPositionConverter;
        private readonly IUnitConverter<double> _amplitudeRatioToAmplitudeConverter;
        private readonly IDacChangedReporter _nullableDacChangedReporter;
        private readonly IPointMovedReporter _nullablePointMovedReporter;
        private readonly SimpleValueProperty<bool> _canAddPointProperty;
        private readonly SimpleValueProperty<bool> _isModificationByContextProperty;
        private readonly ISetupChangedEventRaiser _setupChangedEventRaiser;
        private readonly bool _isReadOnly;

        /// <summary>
        /// The editors' order matches the current curve's point order, which OnPositionChanged and
        /// GetPointIndexForRemoval depend on.
        /// </summary>
        private readonly LocalObservableList<DacPointEditor> _pointEditors = new LocalObservableList<DacPointEditor>(null);

        private readonly List<ISizingCurve> _affectedSizingCurves = new List<ISizingCurve>();
        /// <summary>
        /// This field is not readonly, because SetContextIndex changes which context's curve it
        /// holds.
        /// </summary>
        private ISizingCurve _currentContextDac;
    }
}
