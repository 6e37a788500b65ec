/*
 * Computes a zoom window (start and range along the index, depth and scan axes) for a scan plan
 * from the union of bounding boxes around the weld, probe wedges and elements, formation
 * computation zones and an optional custom weld overlay. Change notifications from those sources,
 * collection events and per-probe value triggers, all funnel into Update, which rebuilds every box
 * from scratch and writes the six axis properties wrapped by the three AxisNumericLimits. The
 * constructor must build the properties before the limits, subscribe, bind probes and wrap
 * visualizations before the first Update. Dispose undoes those subscriptions and releases the
 * property objects and wrappers.
 */
using BaseUtil.Net;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Tool;
using BaseUtil.Net.Utilities;
using FoundationCLI.Geometry3D;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using BaseUtil.Net.Unit;
using Minoza.Model.Display;
using Minoza.Model.Layout;

namespace Minoza.Model.Layout.Scans {

    /// <summary>
    /// Class used to compute an automatic zoom window on a scan plan based on the max extensions containing the specimen and the probes.
    /// </summary>

    internal sealed class ScanPlanAutomaticZoom : IScanPlanAutomaticZoomUpdater, IDisposable {

        #region Fields

        /// <summary>
        /// Hard bounds, in millimeters, applied to every bounded start and range value built in
        /// InitializeProperties.
        /// </summary>
        private const double MinimumLimit = -20000.0;
		private const double MaximumLimit = 20000.0;
        /// <summary>
        /// Percentages passed to AddMargin: 10 for probe wedges, elements and the custom overlay, 5
        /// for each computation zone.
        /// </summary>
        private const double ProbeMarginPercentage = 10.0;
        private const double ComputationZoneMarginPercentage = 5.0;

		private readonly ITransformableWeldSolid _weld;
		private readonly IObservableReadOnlyList<IProbeSolids> _probes;
		private readonly IFormationVisualizations _formationVisualizations;
		/// <summary>
		/// Backing value for CanZoom; it changes only through the CanZoom setter so CanZoomChanged
		/// fires on real transitions.
		/// </summary>
		private bool _canZoom;
		private readonly bool _ignoreProbes;
		private Perspective _perspective;
		private double _specimenThickness;

		private readonly bool _ignoreSpecimen;
		private readonly bool _centerScanAxisAtZeroWhenPossible;
		private readonly double _weldMarginPercentage;
		private readonly double _weldFixedMargin;
		private readonly double _scanPlanMarginPercentage;

		/// <summary>
		/// Raw backing values read and written by the bounded values below through getter and
		/// setter lambdas.
		/// </summary>
		private double _indexStartValue;
		private double _indexRangeValue;
		private double _depthStartValue;
		private double _depthRangeValue;
		private double _scanStartValue;
		private double _scanRangeValue;
		/// <summary>
		/// Bounded wrappers that clamp the raw values to MinimumLimit..MaximumLimit in millimeters.
		/// </summary>
		private BoundedValue<double> _indexStartBounded;
		private BoundedValue<double> _indexRangeBounded;
		private BoundedValue<double> _depthStartBounded;
		private BoundedValue<double> _depthRangeBounded;
		private BoundedValue<double> _scanStartBounded;
		private BoundedValue<double> _scanRangeBounded;
		/// <summary>
		/// Unit-aware numeric properties over the bounded values; these are what the
		/// AxisNumericLimits expose and what Update writes.
		/// </summary>
		private NumericProperty<double> _indexAxisStart;
		private NumericProperty<double> _indexAxisRange;
		private NumericProperty<double> _depthAxisStart;
		private NumericProperty<double> _depthAxisRange;
		private NumericProperty<double> _scanAxisStart;
		private NumericProperty<double> _scanAxisRange;

		#endregion

		#region Constructor

		/// <summary>
		/// Only probes is checked for null; weld, customWeldOverlay and formationVisualizations may
		/// be null and every later use guards them.
		/// </summary>
		public ScanPlanAutomaticZoom(ITransformableWeldSolid weld, ICustomWeldOverlay customWeldOverlay, IObservableReadOnlyList<IProbeSolids> probes, IFormationVisualizations formationVisualizations, bool ignoreSpecimen, bool centerScanAxisAtZeroWhenPossible, bool ignoreProbes, double weldFixedMargin, double weldMarginPercentage, double scanPlanMarginPercentage, Perspective perspective, double specimenThickness) {
            if (probes == null) {
                throw new ArgumentNullException(nameof(probes));
            }

            _weld = weld;
			_customWeldOverlay = customWeldOverlay;
			_probes = probes;
            _formationVisualizations = formationVisualizations;
            _ignoreSpecimen = ignoreSpecimen;
            _centerScanAxisAtZeroWhenPossible = centerScanAxisAtZeroWhenPossible;
            _ignoreProbes = ignoreProbes;
            _weldFixedMargin = weldFixedMargin;
            _weldMarginPercentage = weldMarginPercentage;
            _scanPlanMarginPercentage = scanPlanMarginPercentage;
            _perspective = perspective;
            _specimenThickness = specimenThickness;

            // Must run before the AxisNumericLimits are created, since they are built from the
            // properties this call assigns.
            InitializeProperties();

            _zoomedIndexLimits = new AxisNumericLimits(IndexAxisStart, IndexAxisRange);
            _zoomedDepthLimits = new AxisNumericLimits(DepthAxisStart, DepthAxisRange);
            _zoomedScanLimits = new AxisNumericLimits(ScanAxisStart, ScanAxisRange);

            // Solid, the four side-segment lists and HAZ width all feed
            // CalculateWeldAreaBoundingBox, so a change in any of them triggers Update.
            if (_weld != null) {
                _weld.Solid.PropertyChanged += Weld_PropertyChanged;
                _weld.LeftSideSegments.CollectionChanged += WeldSideSegments_CollectionChanged;
                _weld.RightSideSegments.CollectionChanged += WeldSideSegments_CollectionChanged;
                _weld.UpperCapSideSegments.CollectionChanged += WeldSideSegments_CollectionChanged;
                _weld.LowerCapSideSegments.CollectionChanged += WeldSideSegments_CollectionChanged;
                _weld.HazWidth.PropertyChanged += HazWidth_PropertyChanged;
            }
			// The overlay's auto-zoom flag is observed too, because turning it off must drop the
			// overlay box from the union.
			if (_customWeldOverlay != null)
			{
				_customWeldOverlay.Segments.CollectionChanged += WeldSideSegments_CollectionChanged;
				_customWeldOverlay.TransformationMatrix.PropertyChanged += Weld_PropertyChanged;
                _customWeldOverlay.UseCustomOverlayAutoZoom.PropertyChanged += UseCustomOverlayAutoZoomOnPropertyChanged;
			}
            // Adding or removing probes requires rebinding the per-probe triggers, not just
            // recomputing.
            _probes.CollectionChanged += Probes_CollectionChanged;

            // Bindings and formation wrappers are set up before the first Update so its result
            // reflects every source.
            BindToProbes();
            InitializeFormationVisualization();
            Update();
		}

		/// <summary>
		/// Mirrors the constructor: removes each handler it added, stops probe triggers, disposes
		/// formation wrappers, then disposes each bounded value after the property built over it.
		/// </summary>
		public void Dispose()
		{
			_zoomedScanLimits.Dispose();
			_zoomedIndexLimits.Dispose();
			_zoomedDepthLimits.Dispose();
            
            if (_weld != null)
			{
				_weld.Solid.PropertyChanged -= Weld_PropertyChanged;
                _weld.LeftSideSegments.CollectionChanged -= WeldSideSegments_CollectionChanged;
				_weld.RightSideSegments.CollectionChanged -= WeldSideSegments_CollectionChanged;
				_weld.UpperCapSideSegments.CollectionChanged -= WeldSideSegments_CollectionChanged;
				_weld.LowerCapSideSegments.CollectionChanged -= WeldSideSegments_CollectionChanged;
				_weld.HazWidth.PropertyChanged -= HazWidth_PropertyChanged;
			}
			if (_customWeldOverlay != null)
			{
				_customWeldOverlay.Segments.CollectionChanged -= WeldSideSegments_CollectionChanged;
				_customWeldOverlay.TransformationMatrix.PropertyChanged -= Weld_PropertyChanged;
                _customWeldOverlay.UseCustomOverlayAutoZoom.PropertyChanged -= UseCustomOverlayAutoZoomOnPropertyChanged;
			}
            _probes.CollectionChanged -= Probes_CollectionChanged;

			// Stops every per-probe trigger so probe changes can no longer call Update after
			// disposal.
			UnbindFromProbes();
			ClearReactiveComputationZones();

            _indexStartBounded?.Dispose();
            _indexAxisStart?.Dispose();
			_indexRangeBounded?.Dispose();
			_indexAxisRange?.Dispose();
			_depthStartBounded?.Dispose();
			_depthAxisStart?.Dispose();
			_depthRangeBounded?.Dispose();
            _depthAxisRange?.Dispose();
			_scanStartBounded?.Dispose();
			_scanAxisStart?.Dispose();
			_scanRangeBounded?.Dispose();
			_scanAxisRange?.Dispose();

			foreach (var visualization in _reactiveFormationVisualizations) {
				visualization.Dispose();
			}
			_reactiveFormationVisualizations.Clear();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Builds six identical start/range pairs; each bounded value reads and writes one backing
		/// field through a lambda and its setter method, and each numeric property presents that
		/// value in the current distance unit with separate millimeter and inch step settings. The
		/// inch parameters reuse the depth step array on every axis.
		/// </summary>
		private void InitializeProperties()
		{

			// Set fine step so that when clicking on the numeric property spin buttons, the value can account for these small increments
			var discreteFineStepIndex = new[]
			{
				0.01, 0.1, 1.0, 10.0
			};
			var discreteFineStepDepth = new[]
			{
				0.001, 0.05, 0.5, 1.0
			};

			// axis start
			_indexStartBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _indexStartValue, SetIndexStart)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_indexAxisStart = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_indexStartBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();


            // axis range
            _indexRangeBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _indexRangeValue, SetIndexRange)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_indexAxisRange = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_indexRangeBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();

            // depth start
            _depthStartBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _depthStartValue, SetDepthStart)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_depthAxisStart = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_depthStartBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();

			// depth range
			_depthRangeBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _depthRangeValue, SetDepthRange)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_depthAxisRange = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_depthRangeBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();

			// scan start
			_scanStartBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _scanStartValue, SetScanStart)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_scanAxisStart = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_scanStartBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();

			// scan range
			_scanRangeBounded = new BoundedValueBuilder<double>(nameof(InitializeProperties))
				.SetValue(() => _scanRangeValue, SetScanRange)
				.SetUnitType(UnitType.Millimeter)
				.SetFullBoundary(MinimumLimit, MaximumLimit)
				.BuildResult();

			_scanAxisRange = PropertyBuilderPool.Instance.GetNumericPropertyBuilderInstance<double>(null, nameof(InitializeProperties))
				.SetSourceValue(_scanRangeBounded)
				.SetUnit(Units.Instance.DistanceUnitType.ChoiceValue)
				.AddUnitParameters(UnitType.Millimeter, discreteFineStepIndex, 1.0, 2)
				.AddUnitParameters(UnitType.Inch, discreteFineStepDepth, 0.5, 3)
				.BuildResult();
		}

		/// <summary>
		/// Setter callbacks handed to the bounded values; they only store the value and do not
		/// trigger Update.
		/// </summary>
		private void SetIndexStart(double indexStart)
		{
			_indexStartValue = indexStart;
		}
		
		private void SetIndexRange(double indexRange)
		{
			_indexRangeValue = indexRange;
		}
		
		private void SetDepthStart(double depthStart)
		{
			_depthStartValue = depthStart;
		}
		
		private void SetDepthRange(double depthRange)
		{
			_depthRangeValue = depthRange;
		}
		
		private void SetScanStart(double scanStart)
		{
			_scanStartValue = scanStart;
		}

		private void SetScanRange(double scanRange)
		{
			_scanRangeValue = scanRange;
		}

		/// <summary>
		/// Only changes to the Value property matter; other property notifications are ignored to
		/// avoid needless recomputation.
		/// </summary>
		private void UseCustomOverlayAutoZoomOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(BoundedValue<bool>.Value)) {
                return;
            }
            Update();
		}

		private void Weld_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(BoundedValue<double>.Value)) {
                return;
            }
            Update();
		}

		/// <summary>
		/// Any add, remove, reset or move in a segment list recomputes, regardless of which list
		/// raised it.
		/// </summary>
		private void WeldSideSegments_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
            Update();
		}

		private void HazWidth_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName != nameof(BoundedValue<double>.Value)) {
                return;
            }
            Update();
		}

        /// <summary>
        /// Rebinds first so the triggers cover exactly the current probes, then recomputes with the
        /// new list.
        /// </summary>
        private void Probes_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			BindToProbes();
            Update();
		}

		/// <summary>
		/// Wraps each current formation visualization in a ReactiveFormationVisualization tied to
		/// this instance; does nothing when no visualization collection was supplied.
		/// </summary>
		private void InitializeFormationVisualization()
		{
			if (_formationVisualizations == null) {
				return;
			}
            foreach (var item in _formationVisualizations.Items) {
                _reactiveFormationVisualizations.Add(new ReactiveFormationVisualization(this, item));
            }
		}

		/// <summary>
		/// Called from outside when the set of formation visualizations changes: old wrappers are
		/// disposed, new ones are built from the current items, then the zoom is recomputed.
		/// </summary>
		public void OnFormationVisualizationsChanged()
		{
			ClearReactiveComputationZones();
			InitializeFormationVisualization();
			Update();
        }

        /// <summary>
        /// Unbinds first so repeated calls never stack duplicate triggers. Each non-null probe gets
        /// four triggers on its pulser wedge (Top, Side, End, TransformationMatrix), each of which
        /// runs a full Update.
        /// </summary>
        private void BindToProbes()
        {
			UnbindFromProbes();

			foreach (var probe in _probes) {
				if (probe == null) {
					continue;
				}
				_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.Top, (_) => Update()));
				_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.Side, (_) => Update()));
				_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.End, (_) => Update()));
				_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.PulserWedgeSolid.TransformationMatrix, (_) => Update()));
				// A receiver wedge is optional; when present it gets the same four triggers as the
				// pulser wedge.
				if (probe.ReceiverWedgeSolid != null) {
					_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.Top, (_) => Update()));
					_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.Side, (_) => Update()));
					_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.End, (_) => Update()));
					_probeObservers.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(probe.ReceiverWedgeSolid.TransformationMatrix, (_) => Update()));
				}
			}
		}

        private void UnbindFromProbes()
        {
			_probeObservers.ClearAndStopAllListening();
		}

        private void ClearReactiveComputationZones()
		{
			foreach (var item in _reactiveFormationVisualizations) {
				item.Dispose();
			}
			_reactiveFormationVisualizations.Clear();
		}

        /// <summary>
        /// Each Update rebuilds all four source boxes, unions them and adds the scan plan margin.
        /// The axis properties are written only when the result passes IsValid and the
        /// per-perspective check. Otherwise they keep their previous values and CanZoom becomes
        /// false.
        /// </summary>
        public void Update()
        {
			var weldArea = CalculateWeldAreaBoundingBox();
			var probesArea = CalculateAllProbesBoundingBox();
			var computationZoneArea = CalculateAllComputationZonesBoundingBox();
            var customWeldOverlayArea = CalculateCustomWeldOverlayBoundingBox();

			// Union order does not matter for the extents; the scan plan margin is applied once to
			// the combined box, on top of any margins the individual boxes already carry.
			var totalArea = weldArea
				.Union(probesArea)
				.Union(computationZoneArea)
                .Union(customWeldOverlayArea)
				.AddMargin(_scanPlanMarginPercentage);

            // Short-circuit: AreAxesValid is evaluated only for a box that already passes IsValid.
            var areAxesValid = totalArea.IsValid() && AreAxesValid(totalArea);

			if (areAxesValid) {
				var probesAreEmpty = !_probes.Any();

				// Centering flags are set before the values are written so the limits apply them
				// to the new values; index centering follows only the absence of probes, scan
				// centering also needs the constructor flag.
				_zoomedScanLimits.AlwaysCenteredAtZero = _centerScanAxisAtZeroWhenPossible && probesAreEmpty;
				_zoomedIndexLimits.AlwaysCenteredAtZero = probesAreEmpty;

				// Starts come from the box minima, ranges from its extents, e.g. an index span of
				// -20..20 gives start -20 and range 40.
				IndexAxisStart.Value = totalArea.BoundingBoxIndexMin;
				IndexAxisRange.Value = totalArea.Width;
				DepthAxisStart.Value = totalArea.BoundingBoxDepthMin;
				DepthAxisRange.Value = totalArea.Depth;
				ScanAxisStart.Value = totalArea.BoundingBoxScanMin;
				ScanAxisRange.Value = totalArea.ScanLength;
			}

			// Assigned on every path, so a failed computation reports false through CanZoomChanged
			// if it was previously true.
			CanZoom = areAxesValid;
		}

        /// <summary>
        /// Returns an empty box when the specimen is ignored, a fixed box around the origin when
        /// there is no weld geometry, and otherwise a box sized from the side segments, HAZ width,
        /// caps and both margin kinds.
        /// </summary>
        private BoundingBox CalculateWeldAreaBoundingBox() {
            if (_ignoreSpecimen) {
				return new BoundingBox();
			}

			// No weld solid and no custom side segment
			if (_weld == null || (_weld.Solid.Value == null && !_weld.LeftSideSegments.Any() && !_weld.RightSideSegments.Any() && !_weld.UpperCapSideSegments.Any())) {
                // Fallback box: with fixed margin 5 and thickness 20 it spans index -5..5, depth
                // -5..25 and scan -5..5.
                return new BoundingBox()
                {
                    BoundingBoxIndexMin = -_weldFixedMargin,
                    BoundingBoxIndexMax = _weldFixedMargin,
                    BoundingBoxDepthMin = -_weldFixedMargin,
                    BoundingBoxDepthMax = _specimenThickness + _weldFixedMargin,
                    BoundingBoxScanMin = -_weldFixedMargin,
                    BoundingBoxScanMax = _weldFixedMargin
                };
			}

            // Custom segments
            var weldBoundingBox = new BoundingBox();
			// From here _weld is known to be non-null, which the cap helpers below rely on since
			// they dereference _weld without checking.
			var boundingBoxLeft = BoundingBox.FromSegments(_weld.LeftSideSegments);
			var boundingBoxRight = BoundingBox.FromSegments(_weld.RightSideSegments);
            var boundingBoxUpperCap = CalculateWeldUpperCapAreaBoundingBox();
            var boundingBoxLowerCap = CalculateWeldLowerCapAreaBoundingBox();

            // Configure box objects with unit type
            var conversionRatio = UnitUtils.GetConversionFactor(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
			boundingBoxLeft.ApplyConversionFactor(conversionRatio);
			boundingBoxRight.ApplyConversionFactor(conversionRatio);

			// Compute center of the weld bounding box
			var boundingBoxMinLeft = Math.Min(boundingBoxLeft.BoundingBoxIndexMax, 0);
			var boundingBoxMinRight = Math.Max(boundingBoxRight.BoundingBoxIndexMin, 0);
			var halfWidthLeft = boundingBoxLeft.Width + Math.Abs(boundingBoxMinLeft);
			var halfWidthRight = boundingBoxRight.Width + boundingBoxMinRight;
            var halfWidthWeld = Math.Max(halfWidthLeft, halfWidthRight); // We wan the bigger weld side as mid-point between the 2 weld sides
            var hazWidthRatio = _weld.HazWidth.Value * conversionRatio;
            // Continuing the example with HAZ 2 and cap widths up to 20: max(13 + 2, 20 / 2) is
            // 15, giving a total index length of 30.
            var weldHalfIndexZoomLength = Math.Max(halfWidthWeld + hazWidthRatio, Math.Max(boundingBoxLowerCap.Width, boundingBoxUpperCap.Width) / 2); // Caps might be longer than the weld depending on the probes angle
			var weldTotalIndexZoomLength = 2 * weldHalfIndexZoomLength;

			// Adding half of index width
			var weldMarginRatio = _weldMarginPercentage / 100;
			// With a zero or negative percentage the proportional multiplier is 0. The
			// proportional limits then collapse to 0 and the box minimum respectively, so the
			// fixed margin alone sets the index extent.
			var weldIndexMarginRatio = _weldMarginPercentage > 0 ? (1 + weldMarginRatio) : 0;

			// The index minimum takes the wider of fixed and proportional margins. With half
			// length 15, fixed margin 5 and 10%, min(-20, -16.5) is -20.
			var fixedMinimalIndexMinLimit = -weldHalfIndexZoomLength - _weldFixedMargin;
			var weldProportionalMinimalIndexMinLimit = -(weldHalfIndexZoomLength * weldIndexMarginRatio);
			weldBoundingBox.BoundingBoxIndexMin = Math.Min(fixedMinimalIndexMinLimit, weldProportionalMinimalIndexMinLimit);

			// The maximum is measured from the chosen minimum so the box stays symmetric: max(-20
			// + 30 + 10, -20 + 30 * 1.1) gives 20, so the index spans -20..20.
			var fixedMinimalIndexMaxLimit = weldBoundingBox.BoundingBoxIndexMin + weldTotalIndexZoomLength + 2 * _weldFixedMargin;
			var weldProportionalMinimalIndexMaxLimit = weldBoundingBox.BoundingBoxIndexMin + weldTotalIndexZoomLength * weldIndexMarginRatio;
			weldBoundingBox.BoundingBoxIndexMax = Math.Max(fixedMinimalIndexMaxLimit, weldProportionalMinimalIndexMaxLimit);

			// Depth uses the deeper of the two weld sides. With depths 8 and 10 it is 10, and with
			// fixed margin 5 and 10% the minimum is min(-5, -1) = -5 before caps.
			var weldHalfDepthZoomLength = Math.Max(boundingBoxLeft.Depth, boundingBoxRight.Depth);
			var fixedMinimalDepthMinLimit = -_weldFixedMargin;
			var weldProportionalMinimalDepthMinLimit = -(weldHalfDepthZoomLength * weldMarginRatio);
			// The upper cap depth shifts the minimum further up; with cap depth 3 the example
			// minimum becomes -8. Negative cap depths are treated as zero.
			weldBoundingBox.BoundingBoxDepthMin = Math.Min(fixedMinimalDepthMinLimit, weldProportionalMinimalDepthMinLimit) - Math.Max(0, boundingBoxUpperCap.Depth);

			var weldTotalDepthZoomLength = weldHalfDepthZoomLength;
			var fixedMinimalDepthMaxLimit = weldBoundingBox.BoundingBoxDepthMin + weldTotalDepthZoomLength + 2 * _weldFixedMargin;
			var weldProportionalMinimalDepthMaxLimit = weldBoundingBox.BoundingBoxDepthMin + weldTotalDepthZoomLength + 2 * weldMarginRatio * weldTotalDepthZoomLength;
			// Continuing: max(-8 + 10 + 10, -8 + 10 + 2) is 12, plus upper cap 3 and lower cap 2
			// gives a depth maximum of 17.
			weldBoundingBox.BoundingBoxDepthMax = Math.Max(fixedMinimalDepthMaxLimit, weldProportionalMinimalDepthMaxLimit) + (Math.Max(0, boundingBoxUpperCap.Depth) + Math.Max(0, boundingBoxLowerCap.Depth));

			// The box is widened to include two points mirrored about the origin along the first
			// Point coordinate at distance marginSize, which is never below 1 even when the fixed
			// margin is zero or negative.
			var marginSize = Math.Max(_weldFixedMargin, 1);
			weldBoundingBox.AddPoint(new Point(-marginSize, 0, 0));
			weldBoundingBox.AddPoint(new Point(marginSize, 0, 0));

			return weldBoundingBox;

		}

		/// <summary>
		/// Returns an empty box when the specimen is ignored or there are no upper cap segments;
		/// otherwise the segments' box in display units.
		/// </summary>
		private BoundingBox CalculateWeldUpperCapAreaBoundingBox() {
            var weldBoundingBox = new BoundingBox();

			if (_ignoreSpecimen || !_weld.UpperCapSideSegments.Any()) {
				return weldBoundingBox;
			}

			weldBoundingBox = BoundingBox.FromSegments(_weld.UpperCapSideSegments);
			var conversionRatio = UnitUtils.GetConversionFactor(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
			weldBoundingBox.ApplyConversionFactor(conversionRatio);

			return weldBoundingBox;
		}

		private BoundingBox CalculateWeldLowerCapAreaBoundingBox() {
            var weldBoundingBox = new BoundingBox();

			if (_ignoreSpecimen || !_weld.LowerCapSideSegments.Any()) {
				return weldBoundingBox;
			}

			weldBoundingBox = BoundingBox.FromSegments(_weld.LowerCapSideSegments);
			var conversionRatio = UnitUtils.GetConversionFactor(UnitType.Millimeter, Units.Instance.DistanceUnitType.Value);
			weldBoundingBox.ApplyConversionFactor(conversionRatio);

			return weldBoundingBox;
		}

		/// <summary>
		/// Contributes only when the specimen is not ignored, an overlay exists, its auto-zoom flag
		/// is on and it has segments. Each segment is transformed by the overlay matrix before
		/// measuring, and the probe margin is then added.
		/// </summary>
		private BoundingBox CalculateCustomWeldOverlayBoundingBox() {
			var weldBoundingBox = new BoundingBox();

            if (_ignoreSpecimen || _customWeldOverlay == null || !_customWeldOverlay.UseCustomOverlayAutoZoom.Value || !_customWeldOverlay.Segments.Any()) {
				return weldBoundingBox;
			}

			var transform = _customWeldOverlay.TransformationMatrix.Value;
			weldBoundingBox = BoundingBox.FromSegments(_customWeldOverlay.Segments.Select(s => s.Transform(transform)));
			weldBoundingBox = weldBoundingBox.AddMargin(ProbeMarginPercentage);
			return weldBoundingBox;
		}

		/// <summary>
		/// Per non-null probe, unions its wedge box with its element box, so the result covers
		/// every probe's footprint; empty when probes are ignored or absent.
		/// </summary>
		private BoundingBox CalculateAllProbesBoundingBox()
		{
            if (_ignoreProbes || !_probes.Any()) {
				return new BoundingBox();
			}
			
            var footprintBoundingBox = new BoundingBox();
			foreach (var probe in _probes) {
				if (probe == null) {
					continue;
				}
				var wedgeBoundingBox = CalculateWedgeBoundingBox(probe);
				var elementBoundingBox = CalculateElementsBoundingBox(probe);
				footprintBoundingBox = footprintBoundingBox.Union(wedgeBoundingBox).Union(elementBoundingBox);
			}
			
            return footprintBoundingBox;
		}

		/// <summary>
		/// Only the first and last element of each pulser and receiver array are measured, so the
		/// box spans the array's two end elements plus margin.
		/// </summary>
		private BoundingBox CalculateElementsBoundingBox(IProbeSolids probe) {
            var elementBoundingBox = new BoundingBox();

			if (probe == null) {
				return elementBoundingBox;
			}

			if (probe.PulserElementSolids.Count > 0) {
				var elementFirstBoundingBox = this.CalculateProbeElementBoundingBox(probe.PulserElementSolids.First());
				var elementLastBoundingBox = this.CalculateProbeElementBoundingBox(probe.PulserElementSolids.Last());
				elementBoundingBox = elementBoundingBox.Union(elementFirstBoundingBox).Union(elementLastBoundingBox);
			}
			if (probe.ReceiverElementSolids.Count > 0) {
				var elementFirstBoundingBox = this.CalculateProbeElementBoundingBox(probe.ReceiverElementSolids.First());
				var elementLastBoundingBox = this.CalculateProbeElementBoundingBox(probe.ReceiverElementSolids.Last());
				elementBoundingBox = elementBoundingBox.Union(elementFirstBoundingBox).Union(elementLastBoundingBox);
			}

			return elementBoundingBox;
		}

		/// <summary>
		/// Combines the pulser and receiver wedge boxes; the receiver call yields an empty box when
		/// the probe has no receiver wedge.
		/// </summary>
		private BoundingBox CalculateWedgeBoundingBox(IProbeSolids probe) {
			if (probe == null) {
				return null;
			}

			var pulserWedgeBoundingBox = CalculateWedgeBoundingBox(probe.PulserWedgeSolid);
			var receiverWedgeBoundingBox = CalculateWedgeBoundingBox(probe.ReceiverWedgeSolid);

			return pulserWedgeBoundingBox.Union(receiverWedgeBoundingBox);
		}

		/// <summary>
		/// Measures one element from CreateUnityBoundingBox as the starting box, then enlarges it
		/// by the probe margin; a null element yields an empty box.
		/// </summary>
		private BoundingBox CalculateProbeElementBoundingBox(ITransformableSolid element)
		{
			if (element == null) {
				return new BoundingBox();
			}
			var boundingBox = BoundingBox.CreateUnityBoundingBox();
			CalculateProbeElementBoundingBox(element, boundingBox);
			return boundingBox.AddMargin(ProbeMarginPercentage);
		}

		/// <summary>
		/// Adds the element's transformed geometry into the box passed in and returns silently if
		/// the box, solid, solid value or matrix is missing. Rectangles add their corners,
		/// cylinders add their extents and every other surface type is ignored.
		/// </summary>
		public static void CalculateProbeElementBoundingBox(ITransformableSolid solid, BoundingBox box)
		{
			if (box == null) {
				return;
			}
			if ((solid?.Solid?.Value) == null) {
				return;
			}
			if ((solid.TransformationMatrix?.Value) == null) {
				return;
			}
			foreach (var surface in solid.Solid.Value.Transform(solid.TransformationMatrix.Value).Surfaces) {
				if (surface is Rectangle rectangle) {
					foreach (var point in rectangle.Corners) {
						box.AddPoint(point);
					}
					continue;
				}
				// Axis mapping for cylinders: Y is index, Z is depth, X is scan. With centroid
				// X=4, Y=2, Z=1, radius 3 and length 6, this adds index -1..5, depth -2..4 and
				// scan 1..7.
				if (surface is CylindricalSurface cylindrical) {
					var halfHeight = cylindrical.Length / 2;
					box.AddIndexMin(cylindrical.Centroid.Y - cylindrical.Radius);
					box.AddIndexMax(cylindrical.Centroid.Y + cylindrical.Radius);
					box.AddDepthMin(cylindrical.Centroid.Z - halfHeight);
					box.AddDepthMax(cylindrical.Centroid.Z + halfHeight);
					box.AddScanMin(cylindrical.Centroid.X - cylindrical.Radius);
					box.AddScanMax(cylindrical.Centroid.X + cylindrical.Radius);
				}
			}
		}

		/// <summary>
		/// A wedge without a Top or Side contour contributes an empty box; otherwise the Top, Side
		/// and End contours are transformed by the wedge matrix, their boxes unioned and the probe
		/// margin added.
		/// </summary>
		private BoundingBox CalculateWedgeBoundingBox(ITransformableSolid wedge) {
			if (wedge == null) {
				return new BoundingBox();
			}

            if (wedge.Top.Value == null || wedge.Side.Value == null) {
                return new BoundingBox();
            }
            var wedgeTopBoundingBox = BoundingBox.FromContour(wedge.Top.Value.Transform(wedge.TransformationMatrix.Value));
			var wedgeSideBoundingBox = BoundingBox.FromContour(wedge.Side.Value.Transform(wedge.TransformationMatrix.Value));
			var wedgeEndBoundingBox = BoundingBox.FromContour(wedge.End.Value.Transform(wedge.TransformationMatrix.Value));

			return wedgeTopBoundingBox
				.Union(wedgeSideBoundingBox)
				.Union(wedgeEndBoundingBox)
				.AddMargin(ProbeMarginPercentage);
		}

		/// <summary>
		/// Unions one box per formation visualization's computation zone; empty when there is no
		/// collection or it has no items.
		/// </summary>
		private BoundingBox CalculateAllComputationZonesBoundingBox()
		{
			if (_formationVisualizations == null || !_formationVisualizations.Items.Any()) {
				return new BoundingBox();
			}

			var allComputationZonesBoundingBox = new BoundingBox();
			foreach (var formationVisualization in _formationVisualizations.Items) {
				var computationZone = formationVisualization.TotalFocusingMethodVisualization.TotalFocusingMethodComputationZone;
				var computationZoneBox = CalculateSingleComputationZoneBox(computationZone);
				allComputationZonesBoundingBox = allComputationZonesBoundingBox.Union(computationZoneBox);
			}

			return allComputationZonesBoundingBox;
		}

		/// <summary>
		/// Uses the zone's volumetric index and depth limits. Scan minimum and maximum both take
		/// the scan offset, so from index -10..30, depth 0..40 and offset 12 the zone has zero scan
		/// length before the 5% margin.
		/// </summary>
		private BoundingBox CalculateSingleComputationZoneBox(IComputationZone computationZone)
		{
			if (computationZone == null) {
				return new BoundingBox();
			}

			var box = new BoundingBox() {
				BoundingBoxIndexMin = computationZone.VolumetricIndexMinimum.Value,
				BoundingBoxIndexMax = computationZone.VolumetricIndexMaximum.Value,
				BoundingBoxDepthMin = computationZone.VolumetricDepthMinimum.Value,
				BoundingBoxDepthMax = computationZone.VolumetricDepthMaximum.Value,
				BoundingBoxScanMin = computationZone.ScanOffset.Value,
				BoundingBoxScanMax = computationZone.ScanOffset.Value
			};

			return box.AddMargin(ComputationZoneMarginPercentage);
		}
        

		/// <summary>
		/// Each perspective needs positive extents only on the two axes it displays: Top and
		/// TopAxisReversed need index and scan, Side needs scan and depth, End needs index and
		/// depth. ThreeDimensional always passes and any other value fails.
		/// </summary>
		private bool AreAxesValid(BoundingBox box)
		{
			switch (Perspective) {
				case Perspective.Top:
					return box.Width > 0 && box.ScanLength > 0;
				case Perspective.TopAxisReversed:
					return box.Width > 0 && box.ScanLength > 0;
				case Perspective.Side:
					return box.ScanLength > 0 && box.Depth > 0;
				case Perspective.End:
					return box.Width > 0 && box.Depth > 0;
				case Perspective.ThreeDimensional:
					return true;
				default:
					return false;
			}
		}

        /// <summary>
        /// Setting the perspective recomputes immediately, even when the value does not change,
        /// because validity depends on it.
        /// </summary>
        public Perspective Perspective {
			get => _perspective;
			set
			{
				_perspective = value;
				Update();
			}
		}

		/// <summary>
		/// Thickness only affects the fallback box used when there is no weld geometry, but the
		/// setter still recomputes on every assignment.
		/// </summary>
		public double SpecimenThickness {
			get => _specimenThickness;
			set
			{
				_specimenThickness = value;
				Update();
			}
		}

		#endregion

		#region Properties
		
		/// <summary>
		/// Limits built in the constructor over the start and range properties; Dispose disposes
		/// them.
		/// </summary>
		public AxisNumericLimits ZoomedScanLimits => _zoomedScanLimits;
		private readonly AxisNumericLimits _zoomedScanLimits;
		public AxisNumericLimits ZoomedIndexLimits => _zoomedIndexLimits;
        private readonly AxisNumericLimits _zoomedIndexLimits;
		public AxisNumericLimits ZoomedDepthLimits => _zoomedDepthLimits;
        private readonly AxisNumericLimits _zoomedDepthLimits;
        private readonly ICustomWeldOverlay _customWeldOverlay;

        /// <summary>
        /// Wrappers from InitializeFormationVisualization, disposed and cleared whenever the
        /// formation set is rebuilt and in Dispose.
        /// </summary>
        private readonly List<ReactiveFormationVisualization> _reactiveFormationVisualizations = new List<ReactiveFormationVisualization>();
        /// <summary>
        /// Value triggers created by BindToProbes; ClearAndStopAllListening empties it on each
        /// rebind and in Dispose.
        /// </summary>
        private readonly PropertyChangedActionTriggerCollection _probeObservers = new PropertyChangedActionTriggerCollection();

        /// <summary>
        /// Private views used by Update and the limit constructors to read and write the built
        /// numeric properties.
        /// </summary>
        private INumericProperty<double> IndexAxisStart => _indexAxisStart;
        private INumericProperty<double> IndexAxisRange => _indexAxisRange;
        private INumericProperty<double> DepthAxisStart => _depthAxisStart;
        private INumericProperty<double> DepthAxisRange => _depthAxisRange;
        private INumericProperty<double> ScanAxisStart => _scanAxisStart;
        private INumericProperty<double> ScanAxisRange => _scanAxisRange;

        public event EventHandler CanZoomChanged;
        /// <summary>
        /// True only when the last Update produced a box valid for the current perspective;
        /// CanZoomChanged fires only when this value actually changes.
        /// </summary>
        public bool CanZoom
        {
            get => _canZoom;
            private set
            {
                if (_canZoom == value)
                {
                    return;
                }
                _canZoom = value;
                CanZoomChanged?.Invoke(this, EventArgs.Empty);
            }
        }

		#endregion
	}
}
