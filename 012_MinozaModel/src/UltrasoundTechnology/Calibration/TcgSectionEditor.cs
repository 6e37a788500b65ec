/*
 * Edits a TCG section through five numeric properties: start and end angle, start and end index,
 * and a gate A median depth. The start and end indexes and the gate depth are turned into two
 * points in ratio space, with X from the index axis and Y from the depth axis. Whenever an index
 * or the gate depth changes, the provider's closest context to each point becomes the section's
 * first or last context. These roles are swapped for a probe at skew 270. Angle edits instead pick
 * the context whose refracted angle matches and set it directly. Whenever one end of the range
 * moves the other, the opposite angle property is notified.
 */
using System;
using System.Linq;
using BaseUtil.Net;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Extensions;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Tool;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    /// <summary>
    /// Provides editable values for a TCG section.
    /// </summary>
    internal sealed class TcgSectionEditor : ITcgSectionEditor
    {
        private readonly SimpleNumericProperty<double> _startAngle;
        private readonly SimpleNumericProperty<double> _endAngle;
        private readonly SimpleNumericProperty<double> _startIndex;
        private readonly SimpleNumericProperty<double> _endIndex;
        private readonly SimpleNumericProperty<double> _gateAMedian;

        private readonly IAxis _indexAxis;
        private readonly IAxis _depthAxis;
        private readonly IBeamFormationPositioningProvider _beamPositioningProvider;
        
        private readonly IEditableTcgSection _tcgSection;
        private readonly IGroup _targetGroup;

        /// <summary>
        /// True for a skew of 270. The start-index point then sets the last context and the
        /// end-index point sets the first.
        /// </summary>
        private readonly bool _isProbeFlippedOnIndexAxis;

        private double _gateAMedianValue;
        
        /// <summary>
        /// The two points share the gate depth as Y and differ only in X, taken from the start and
        /// end index.
        /// </summary>
        private TwoDimensionalPoint _firstIntersectionPoint;
        private TwoDimensionalPoint _lastIntersectionPoint;

        /// <inheritdoc />
        public INumericProperty<double> StartAngle => _startAngle;

        /// <inheritdoc />
        public INumericProperty<double> EndAngle => _endAngle;

        /// <inheritdoc />
        public INumericProperty<double> StartIndex => _startIndex;

        /// <inheritdoc />
        public INumericProperty<double> EndIndex => _endIndex;

        /// <inheritdoc />
        public INumericProperty<double> GateAMedian => _gateAMedian;

        internal int FirstContextId => _tcgSection.FirstContextId;
        internal int LastContextId => _tcgSection.LastContextId;

        /// <summary>
        /// Initializes a new instance of the <see cref="TcgSectionEditor"/> class.
        /// </summary>
        /// <param name="targetGroup">The target group.</param>
        /// <param name="tcgSection">The TCG section.</param>
        public TcgSectionEditor(IGroup targetGroup, IEditableTcgSection tcgSection)
        {
            _targetGroup = targetGroup ?? throw new ArgumentNullException(nameof(targetGroup));
            _tcgSection = tcgSection ?? throw new ArgumentNullException(nameof(tcgSection));

            // Reads the probe skew once, so a later skew change is not reflected in this editor.
            _isProbeFlippedOnIndexAxis = SkewUtils.IsSkew270(targetGroup.SourceProbeAssembly.Value.MechanicalSettings.SkewAngle.Value);

            var ultrasoundFormation = targetGroup.FormationSettings.UltrasoundFormation.Value;
            _beamPositioningProvider = ultrasoundFormation.AngleCorrectedBeamFormationPositioningProvider;
            _depthAxis = _beamPositioningProvider.VerticalAxis;

            var unitParameters = new UnitParameters<double>(_depthAxis.Range.Unit,
                _depthAxis.Range.Increments, _depthAxis.Range.Increment, _depthAxis.Range.DecimalDigits, null);

            // The gate median starts at the deepest value of the depth axis.
            _gateAMedianValue = _depthAxis.End.Value;
            _gateAMedian = CreateGateAMedian(unitParameters);

            _indexAxis = _beamPositioningProvider.HorizontalAxis;

            // Resets the section's indexes to span the whole index axis, replacing whatever the
            // section held.
            _tcgSection.StartIndex = _indexAxis.Start.Value;
            _tcgSection.EndIndex = _indexAxis.End.Value;

            _firstIntersectionPoint = new TwoDimensionalPoint();
            _lastIntersectionPoint = new TwoDimensionalPoint();

            // These calls only fill in point coordinates and choose no context. This matters
            // because choosing one would notify the angle properties, which are built only
            // afterwards.
            UpdateIntersectionStartIndex(_tcgSection.StartIndex);
            UpdateIntersectionEndIndex(_tcgSection.EndIndex);
            UpdateIntersectionGateDepth(_gateAMedianValue);

            _startAngle = CreateStartAngleProperty();
            _endAngle = CreateEndAngleProperty();

            var unitParameters2 = new UnitParameters<double>(_indexAxis.Range.Unit,
                _indexAxis.Range.Increments, _indexAxis.Range.Increment, _indexAxis.Range.DecimalDigits, null);

            _startIndex = CreateStartIndex(unitParameters2);
            _endIndex = CreateEndIndex(unitParameters2);
        }

        private SimpleNumericProperty<double> CreateStartAngleProperty()
        {
            var angleStep = GetAngleStep();
            // The bounds follow the refracted angles of the first and last available context. The
            // property reports itself unavailable for linear formations.
            return new SimpleNumericProperty<double>(
                () => _tcgSection.FirstContextAngle,
                SetStartAngle,
                () => GetFirstAvailableContext().BeamPositioning.RefractedAngle,
                () => GetLastAvailableContext().BeamPositioning.RefractedAngle,
                () => !IsAngleSelectionAvailable(),
                UnitType.Degree, 1, angleStep, new[] { angleStep });
        }

        private void SetStartAngle(double startAngle)
        {
            // For a linear formation an angle write is ignored entirely.
            if (!IsAngleSelectionAvailable())
            {
                return;
            }

            // Uses First, so an angle that matches no context throws InvalidOperationException.
            var startContext = GetContextFromAngle(startAngle);
            SetStartContext(startContext);
        }

        private void SetStartContext(IContext startContext)
        {
            // SetFirstContext may pull the last context up to the new first. Comparing IDs before
            // and after tells whether the end angle display must refresh.
            var lastContextId = _tcgSection.LastContextId;
            _tcgSection.SetFirstContext(startContext);
            if (lastContextId != _tcgSection.LastContextId)
            {
                _endAngle.NotifyValuePropertyChanged();
            }
        }

        private SimpleNumericProperty<double> CreateEndAngleProperty()
        {
            var angleStep = GetAngleStep();
            return new SimpleNumericProperty<double>(
                () => _tcgSection.LastContextAngle,
                SetEndAngle,
                () => GetFirstAvailableContext().BeamPositioning.RefractedAngle,
                () => GetLastAvailableContext().BeamPositioning.RefractedAngle,
                () => !IsAngleSelectionAvailable(),
                UnitType.Degree, 1, angleStep, new[] { angleStep });
        }

        private void SetEndAngle(double endAngle)
        {
            if (!IsAngleSelectionAvailable())
            {
                return;
            }

            var endContext = GetContextFromAngle(endAngle);
            SetEndContext(endContext);
        }

        private void SetEndContext(IContext endContext)
        {
            // Same check as SetStartContext, but here the first context may be pulled down to the
            // new last.
            var firstContextId = _tcgSection.FirstContextId;
            _tcgSection.SetLastContext(endContext);
            if (firstContextId != _tcgSection.FirstContextId)
            {
                _startAngle.NotifyValuePropertyChanged();
            }
        }

        private bool IsAngleSelectionAvailable()
        {
            return !_targetGroup.FormationSettings.Type.Value.IsLinear();
        }

        private IContext GetFirstAvailableContext()
        {
            return _targetGroup.FormationSettings.Contexts.Value.First();
        }

        private IContext GetLastAvailableContext()
        {
            return _targetGroup.FormationSettings.Contexts.Value.Last();
        }

        private double GetAngleStep()
        {
            return _targetGroup.FormationSettings.Contexts.Value.ExtractRefractedAngleStep();
        }

        #region GateAMedian
        private SimpleNumericProperty<double> CreateGateAMedian(UnitParameters<double> unitParameters)
        {
            Func<double> getter = () => _gateAMedianValue;
            Action<double> setter = SetGateAMedian;
            Func<double> getMin = GetMinimumDepthAxisValue;
            Func<double> getMax = GetMaximumDepthAxisValue;
            Func<bool> isNotAvailable = () => false;
            return new SimpleNumericProperty<double>(getter, setter, getMin, getMax, isNotAvailable, unitParameters);
        }

        private void SetGateAMedian(double gateAMedianValue)
        {
            // Changing the depth moves both points vertically, so both ends are re-resolved to
            // their closest contexts.
            _gateAMedianValue = gateAMedianValue;
            // The median is written in the shown distance unit, which the depth axis follows.
            _gateAMedian.UpdateUnitParameters(new UnitParameters<double>(_depthAxis.Range.Unit,
                _depthAxis.Range.Increments, _depthAxis.Range.Increment, _depthAxis.Range.DecimalDigits, null));

            UpdateIntersectionGateDepth(_gateAMedianValue);
            UpdateAngleFromFirstIntersectionPoint();
            UpdateAngleFromLastIntersectionPoint();
        }

        private double GetMinimumDepthAxisValue()
        {
            return _depthAxis.Start.Value;
        }

        private double GetMaximumDepthAxisValue()
        {
            return _depthAxis.End.Value;
        }
        #endregion

        #region CreateStartIndex
        private SimpleNumericProperty<double> CreateStartIndex(UnitParameters<double> unitParameters)
        {
            Func<double> getter = () => _tcgSection.StartIndex;
            Action<double> setter = SetStartIndex;
            Func<double> getMin = GetMinimumIndexAxisValue;
            Func<double> getMax = GetMaximumIndexAxisValue;
            Func<bool> isNotAvailable = () => false;
            return new SimpleNumericProperty<double>(getter, setter, getMin, getMax, isNotAvailable, unitParameters);
        }

        private void SetStartIndex(double startIndex)
        {
            // Moves smaller than the property's current increment are ignored. For example, with
            // an increment of 1, going from 10 to 10.4 changes nothing.
            if (Math.Abs(startIndex - _tcgSection.StartIndex) < _startIndex.Increment)
            {
                return;
            }

            var minValue = GetMinimumIndexAxisValue();
            // A value below the axis minimum is clamped, and the method returns without checking
            // the end index.
            if (startIndex < minValue)
            {
                SetStartIndexValue(minValue);
                return;
            }

            SetStartIndexValue(startIndex);

            // Keeps start at or below end. Example: start 10 and end 20, then a start of 25 is
            // written; end is set to 25 through the EndIndex property, whose setter is
            // SetEndIndex.
            if (_tcgSection.StartIndex > _tcgSection.EndIndex)
            {
                EndIndex.Value = _tcgSection.StartIndex;
            }
        }

        private void SetStartIndexValue(double startIndex)
        {
            _tcgSection.StartIndex = startIndex;

            UpdateIntersectionStartIndex(_tcgSection.StartIndex);
            UpdateAngleFromFirstIntersectionPoint();
        }

        private void UpdateAngleFromFirstIntersectionPoint()
        {
            // The context nearest the first point normally becomes the section's first context.
            // With a flipped probe it becomes the last.
            var contextId = _beamPositioningProvider.GetClosestContext(_firstIntersectionPoint);
            var context = GetContextFromId(contextId);

            if (_isProbeFlippedOnIndexAxis)
            {
                SetEndContext(context);
                return;
            }

            SetStartContext(context);
        }

        private IContext GetContextFromId(int contextId)
        {
            // Throws InvalidOperationException when no context has the given ID.
            return _targetGroup.FormationSettings.Contexts.Value.First(ctx => ctx.ID == contextId);
        }

        private IContext GetContextFromAngle(double refractedAngle)
        {
            return _targetGroup.FormationSettings.Contexts.Value.First(ctx => ctx.BeamPositioning.RefractedAngle.AreApproximatelyEqual(refractedAngle));
        }

        private double GetMinimumIndexAxisValue()
        {
            // The lower bound comes from the axis start's Minimum, not its current value.
            return _indexAxis.Start.Minimum;
        }
        #endregion

        #region CreateEndIndex
        private SimpleNumericProperty<double> CreateEndIndex(UnitParameters<double> unitParameters)
        {
            Func<double> getter = () => _tcgSection.EndIndex;
            Action<double> setter = SetEndIndex;
            Func<double> getMin = GetMinimumIndexAxisValue;
            Func<double> getMax = GetMaximumIndexAxisValue;
            Func<bool> isNotAvailable = () => false;
            return new SimpleNumericProperty<double>(getter, setter, getMin, getMax, isNotAvailable, unitParameters);
        }

        private void SetEndIndex(double endIndex)
        {
            // Mirrors SetStartIndex: moves below one increment are ignored, values above the
            // maximum are clamped, and a crossing pulls the start index down.
            if (Math.Abs(endIndex - _tcgSection.EndIndex) < _endIndex.Increment)
            {
                return;
            }

            var maxValue = GetMaximumIndexAxisValue();
            if (endIndex > maxValue)
            {
                SetEndIndexValue(maxValue);
                return;
            }

            SetEndIndexValue(endIndex);

            if (_tcgSection.EndIndex < _tcgSection.StartIndex)
            {
                // Writes through the StartIndex property, whose setter is SetStartIndex, so the
                // first point and its context also update.
                StartIndex.Value = _tcgSection.EndIndex;
            }
        }

        private void SetEndIndexValue(double endIndex)
        {
            _tcgSection.EndIndex = endIndex;

            UpdateIntersectionEndIndex(_tcgSection.EndIndex);
            UpdateAngleFromLastIntersectionPoint();
        }

        private void UpdateAngleFromLastIntersectionPoint()
        {
            var contextId = _beamPositioningProvider.GetClosestContext(_lastIntersectionPoint);
            var context = GetContextFromId(contextId);

            if (_isProbeFlippedOnIndexAxis)
            {
                SetStartContext(context);
                return;
            }

            SetEndContext(context);
        }

        private double GetMaximumIndexAxisValue()
        {
            // Example: an axis starting at 5 with a range maximum of 100 gives an upper bound of
            // 105.
            return _indexAxis.Start.Value + _indexAxis.Range.Maximum;
        }
        #endregion

        private void UpdateIntersectionStartIndex(double startIndex)
        {
            // The point coordinates are ratios along the axis rather than axis values, matching
            // what GetClosestContext is given.
            var ratio = _indexAxis.ConvertValueToRatio(startIndex);
            _firstIntersectionPoint.X = ratio;
        }

        private void UpdateIntersectionEndIndex(double endIndex)
        {
            var ratio = _indexAxis.ConvertValueToRatio(endIndex);
            _lastIntersectionPoint.X = ratio;
        }

        private void UpdateIntersectionGateDepth(double gateAMedian)
        {
            var ratio = _depthAxis.ConvertValueToRatio(gateAMedian);
            _firstIntersectionPoint.Y = ratio;
            _lastIntersectionPoint.Y = ratio;
        }
    }
}
