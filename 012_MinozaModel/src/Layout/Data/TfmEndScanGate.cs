using System;
using System.Collections.Generic;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.BusinessCore.Specimen;
using Minoza.Model.Display.Colors;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Utils;
using Minoza.Model.UltrasoundTechnology.Gate;

namespace Minoza.Model.Layout.Data
{
	/// <summary>
	/// Manages the TFM end scan box gate to support line cursor-like visualization.
	/// </summary>
	public sealed class TfmEndScanGate : IPolylineCursor
	{
		/// <summary>
		/// Change event to notify points have been updated.
		/// </summary>
		public event Action Changed;
		/// <summary>
		/// The gate to be visualized.
		/// </summary>
		private IBoxGate _boxGate;
		/// <summary>
		/// The related TFM computation zone that the gate belongs to.
		/// </summary>
		private ITotalFocusingMethodComputationZone _zone;
		/// <summary>
		/// The related specimen.
		/// </summary>
		private ISpecimen _specimen;
		/// <summary>
		/// List of gate points.
		/// </summary>
		private readonly List<TwoDimensionalPoint> _points = new List<TwoDimensionalPoint>();

		public Color Color { get { return UltrasoundColors.GateAColor; } }
		public Color ContrastColor { get { return UltrasoundColors.GateAColor; } }

		public int DashSize { get { return 4; } }
		public LineStyle DashStyle { get { return LineStyle.Dashed; } }
		public int Thickness { get { return 2; } }
		public bool IsBlinking { get { return false; } }
		public string Label { get { return null; } }
		public int FontSize { get { return 0; } }

		public IReadOnlyList<TwoDimensionalPoint> Points { get { return _points; } }

		/// <summary>
		/// Disposes the gate.
		/// </summary>
		public void Dispose()
		{
			UnsubscribeFromEvents();
		}

		/// <summary>
		/// Binds the current gate to given data.
		/// </summary>
		/// <param name="boxGate">The actual gate data.</param>
		/// <param name="zone">The TFM zone configuration of the given gate.</param>
		/// <param name="specimen">The specimen info of the given gate.</param>
		public void BindToConfiguration(IBoxGate boxGate, ITotalFocusingMethodComputationZone zone, ISpecimen specimen)
		{
			// Detach from the previously bound gate before replacing it, or the old gate keeps
			// calling OnBoxGateChanged and overwrites these points.
			UnsubscribeFromEvents();
			_boxGate = boxGate;
			_zone = zone;
			_specimen = specimen;
			SubscribeToEvents();
			// Points are rebuilt on binding, but Changed is raised only when the bound gate itself
			// changes.
			UpdatePoints();
		}

		/// <summary>
		/// Unbinds the instance from bound data.
		/// </summary>
		public void UnbindFromConfiguration()
		{
			UnsubscribeFromEvents();
			_boxGate = null;
			_zone = null;
			_specimen = null;
		}

		/// <summary>
		/// Unsubscribe from gate value-changed events.
		/// </summary>
		private void UnsubscribeFromEvents()
		{
			if (_boxGate != null)
				_boxGate.Changed -= OnBoxGateChanged;
		}

		/// <summary>
		/// Subscribe for gate value-changed events.
		/// </summary>
		private void SubscribeToEvents()
		{
			if (_boxGate != null)
				_boxGate.Changed += OnBoxGateChanged;
		}

		/// <summary>
		/// Called when gate value is changed.
		/// </summary>
		private void OnBoxGateChanged()
		{
			UpdatePoints();
			Changed?.Invoke();
		}

		/// <summary>
		/// Updates current gate cursor points.
		/// </summary>
		private void UpdatePoints()
		{
			// Clearing first means an unbound or disabled gate leaves Points empty, so no outline
			// is drawn.
			_points.Clear();
			if (_boxGate == null || _zone == null || _specimen == null)
				return;
			if (!_boxGate.Enabled)
				return;
			if (_specimen.IsAxial())
				CreateAxialSegments();
			else
				CreatePlateSegments();
		}

		/// <summary>
		/// Creates cursor points to a plate specimen.
		/// </summary>
		private void CreatePlateSegments()
		{
			var startIndex = TfmZoneGeometryUtils.GetVolumetricIndexPositionRatio(_zone, _boxGate.IndexStart);
			var endIndex = TfmZoneGeometryUtils.GetVolumetricIndexPositionRatio(_zone, _boxGate.IndexEnd);
			var startDepth = TfmZoneGeometryUtils.GetVolumetricDepthPositionRatio(_zone, _boxGate.DepthStart);
			var endDepth = TfmZoneGeometryUtils.GetVolumetricDepthPositionRatio(_zone, _boxGate.DepthEnd);

			// Five points walk the rectangle and return to the start to close it, e.g. index
			// 0.2..0.6 and depth 0.1..0.5 give (0.2,0.1), (0.6,0.1), (0.6,0.5), (0.2,0.5),
			// (0.2,0.1).
			_points.Add(new TwoDimensionalPoint(startIndex, startDepth));
			_points.Add(new TwoDimensionalPoint(endIndex, startDepth));
			_points.Add(new TwoDimensionalPoint(endIndex, endDepth));
			_points.Add(new TwoDimensionalPoint(startIndex, endDepth));
			_points.Add(new TwoDimensionalPoint(startIndex, startDepth));
		}

		/// <summary>
		/// Creates cursor points to an axial specimen.
		/// </summary>
		private void CreateAxialSegments()
		{
			// Both depth edges append to _points. The second runs from end index back to start
			// index, so the outline goes around the part instead of crossing itself.
			TfmZoneGeometryUtils.CreateAxialDepthSegment(_boxGate.IndexStart, _boxGate.IndexEnd, _boxGate.DepthStart, _specimen, _zone, _points);
			TfmZoneGeometryUtils.CreateAxialDepthSegment(_boxGate.IndexEnd, _boxGate.IndexStart, _boxGate.DepthEnd, _specimen, _zone, _points);
			// Repeats the first point to close the outline. This relies on the two calls above
			// having added at least one point, since the indexer throws on an empty list.
			_points.Add(_points[0]);
		}
	}
}
