/*
 * Holds a rectangular gate made of depth and index bounds plus a threshold, and keeps each bound
 * clamped to the limits of the computation zone, with each end at least one zone step past its
 * start. The public setters go through private Set* helpers. Their SetActions flags decide whether
 * to re-clamp even an unchanged value, whether to raise Changed (and the setup-changed raiser),
 * and whether to request data playback for the depth or index component. AdjustGateToZone runs all
 * four bounds again with ForceChange after construction, after ApplySetup and when index binding
 * turns on, so stored values fit the current zone. While index binding is on, the index bounds are
 * pinned to the zone's full index range.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
	using System;
	using BaseUtil.Net;
	using BaseUtil.Net.Math;
	using BaseUtil.Net.Value;
	using Minoza.BusinessCore.Setup;
	using Minoza.BusinessCore.Setup.TotalFocusingMethod;
	using Minoza.Model.Tool;
	using Minoza.Model.UltrasoundTechnology.Gate;

	public class BoxGate : IEditableBoxGate, IBoxGate
	{
		/// <summary>
		/// SetValue is zero and adds no action, so it serves as the "nothing extra" operand when
		/// flags are combined, as in AdjustGateToZone.
		/// </summary>
		[Flags]
		private enum SetActions
		{
			SetValue = 0b000,

			ForceChange = 0b001,

			RaiseChanged = 0b010,

			ReplayData = 0b100
		}

		private readonly ITotalFocusingMethodComputationZone _zone;
		/// <summary>
		/// Not readonly because SetSetupChangedEventRaiser can replace it; RaiseChanged tolerates
		/// null here.
		/// </summary>
		private Minoza.BusinessCore.Setup.ISetupChangedEventRaiser _setupChangedEventRaiser;
		private bool _enabled;
		private double _threshold;
		private double _depthStart;
		private double _depthEnd;
		private double _indexStart;
		private double _indexEnd;
		private readonly ITfmDataSourceUpdater _tfmDataSourceUpdater;
		private bool _bindIndexToZone;

		/// <summary>
		/// Used by InitializeDefaultValues; it lies inside the 0..100 threshold range.
		/// </summary>
		internal const double DefaultThreshold = 10d;

		public event Action Changed;

		public event Action ActivationChanged;

		public event Action<BoxGateComponents> DataPlaybackNeeded;

		public BoxGate(ITotalFocusingMethodComputationZone zone, ISetupChangedEventRaiser setupChangedEventRaiser, GateID id, ITfmDataSourceUpdater tfmDataSourceUpdater, bool bindIndexToZone)
		{
			_zone = zone;
			_setupChangedEventRaiser = setupChangedEventRaiser;
			Id = id;
			_tfmDataSourceUpdater = tfmDataSourceUpdater;
			_bindIndexToZone = bindIndexToZone;

			// All bounds are still zero here, so this clamps them into the zone: a zone with depth
			// 10..50 and step 1 gives depth 10..11. No handler is attached yet, so no event fires.
			AdjustGateToZone(false);
		}

		public void SetSetupChangedEventRaiser(ISetupChangedEventRaiser setupEventChangedRaiser)
		{
			_setupChangedEventRaiser = setupEventChangedRaiser;
		}

		public GateID Id { get; }

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				// Assigning the current value does nothing: no data source update and no events.
				if (_enabled == value)
				{
					return;
				}
				_enabled = value;
				// The data source is refreshed before ActivationChanged and Changed fire, so
				// handlers see the updated source.
				_tfmDataSourceUpdater.UpdateDataSource();
				ActivationChanged?.Invoke();
				RaiseChanged();
			}
		}

		public double Threshold
		{
			get
			{
				return _threshold;
			}
			set
			{
				// Clamped to 0..100; Changed fires only when the clamped value differs, and no
				// data playback is requested.
				SetThreshold(value, SetActions.RaiseChanged);
			}
		}

		public double DepthStart
		{
			get
			{
				return _depthStart;
			}
			set
			{
				// Moving the start keeps the current width where possible (see SetDepthStart),
				// then raises Changed and requests depth playback.
				SetDepthStart(value, SetActions.RaiseChanged | SetActions.ReplayData);
			}
		}

		public double DepthEnd
		{
			get
			{
				return _depthEnd;
			}
			set
			{
				SetDepthEnd(value, SetActions.RaiseChanged | SetActions.ReplayData);
			}
		}

		public double IndexStart
		{
			get
			{
				return _indexStart;
			}
			set
			{
				SetIndexStart(value, SetActions.RaiseChanged | SetActions.ReplayData);
			}
		}

		public double IndexEnd
		{
			get
			{
				return _indexEnd;
			}
			set
			{
				SetIndexEnd(value, SetActions.RaiseChanged | SetActions.ReplayData);
			}
		}

		/// <summary>
		/// The narrowest allowed depth span, equal to the zone's depth step; the start and end
		/// limits below are offset by it.
		/// </summary>
		private double MinimumDepthWidth
		{
			get
			{
				return _zone.DepthOffsetStep.Value;
			}
		}

		private double MinimumIndexWidth
		{
			get
			{
				return _zone.IndexOffsetStep.Value;
			}
		}

		public double MinimumThreshold
		{
			get
			{
				return 0d;
			}
		}

		public double MaximumThreshold
		{
			get
			{
				return 100d;
			}
		}

		public double MinimumDepthStart
		{
			get
			{
				return _zone.DepthOffsetMinimum.Value;
			}
		}

		public double MaximumDepthStart
		{
			get
			{
				// Leaves room for one step before the zone maximum, so a start at this limit still
				// has a valid end.
				return _zone.DepthOffsetMaximum.Value - MinimumDepthWidth;
			}
		}

		public double MinimumDepthEnd
		{
			get
			{
				return _zone.DepthOffsetMinimum.Value + MinimumDepthWidth;
			}
		}

		public double MaximumDepthEnd
		{
			get
			{
				return _zone.DepthOffsetMaximum.Value;
			}
		}

		public double MinimumIndexStart
		{
			get
			{
				return _zone.IndexOffsetMinimum.Value;
			}
		}

		public double MaximumIndexStart
		{
			get
			{
				return _zone.IndexOffsetMaximum.Value - MinimumIndexWidth;
			}
		}

		public double MinimumIndexEnd
		{
			get
			{
				return _zone.IndexOffsetMinimum.Value + MinimumIndexWidth;
			}
		}

		public double MaximumIndexEnd
		{
			get
			{
				return _zone.IndexOffsetMaximum.Value;
			}
		}

		public bool BindIndexToZone
		{
			get
			{
				return _bindIndexToZone;
			}

			// Turning binding on snaps the index to the full zone range, raises Changed and
			// requests index playback; turning it off leaves the current index bounds unchanged.
			set
			{
				if (_bindIndexToZone == value)
				{
					return;
				}

				_bindIndexToZone = value;
				if (_bindIndexToZone)
				{
					AdjustGateToZone(raiseChanged: true);
				}
			}
		}

		/// <summary>
		/// The snapshot holds the stored values as they are; BindIndexToZone is not part of it, and
		/// ApplySetup receives it as a separate argument.
		/// </summary>
		public BoxGateSetup ExtractSetup()
		{
			return new BoxGateSetup
			{
				Id = (int)Id,
				Enabled = _enabled,
				Threshold = _threshold,
				DepthStart = _depthStart,
				DepthEnd = _depthEnd,
				IndexStart = _indexStart,
				IndexEnd = _indexEnd
			};
		}

		public void ApplySetup(BoxGateSetup setup, bool bindIndexToZone)
		{
			// The binding is stored before the checks below, so it takes effect even when the
			// setup is rejected.
			_bindIndexToZone = bindIndexToZone;
			// A null setup, or one carrying another gate's Id, only disables the gate: bounds and
			// threshold stay unchanged and no event is raised.
			if (setup == null)
			{
				_enabled = false;
				return;
			}

			if (setup.Id != (int)Id)
			{
				_enabled = false;
				return;
			}

			// Assigned raw, with no clamping or events; AdjustGateToZone below clamps them
			// together against the current zone.
			_depthStart = setup.DepthStart;
			_depthEnd = setup.DepthEnd;
			_indexStart = setup.IndexStart;
			_indexEnd = setup.IndexEnd;
			_enabled = setup.Enabled;

			SetThreshold(setup.Threshold, SetActions.SetValue);
			// No Changed event, but replayData defaults to true, so index playback is still
			// requested.
			AdjustGateToZone(false);
		}

		/// <summary>
		/// Writes fields directly, without clamping or events. Example: index zone 0..100 gives
		/// 5..95 when unbound and 0..100 when bound; depth 10..50 always gives 12..48.
		/// </summary>
		public void InitializeDefaultValues()
		{
			_threshold = DefaultThreshold;

            double indexMinimum = _zone.IndexOffsetMinimum.Value;
			double indexRange = _zone.IndexOffsetMaximum.Value - indexMinimum;

			// Always keep a minimum size for the index/depth of the gate to prevent the gate to go
			// outside of the zone when a zone parameter changes.
			// Eg.: The index range can be reduced to 5% of the index length
			//      and the gate span to 90% of the zone
			const double minimumMarginSize = 0.05;
			const double gateSize = 0.9;

			double localMinimumMarginSize = minimumMarginSize;
			double localGateSize = gateSize;
			if (_bindIndexToZone)
			{
				localMinimumMarginSize = 0d;
				localGateSize = 1d;
			}

			_indexStart = indexMinimum + indexRange * localMinimumMarginSize;
			_indexEnd = _indexStart + indexRange * localGateSize;

			double depthMinimum = _zone.DepthOffsetMinimum.Value;
			double depthRange = _zone.DepthOffsetMaximum.Value - depthMinimum;

			_depthStart = depthMinimum + depthRange * minimumMarginSize;
			_depthEnd = _depthStart + depthRange * gateSize;
		}

		/// <summary>
		/// ForceChange makes each setter run even when the value is unchanged, so each dependent
		/// bound is checked again. Starts are set before ends. Only the last call carries the raise
		/// and replay flags, so this raises at most one Changed and one index playback, and never a
		/// depth playback.
		/// </summary>
		public void AdjustGateToZone(bool raiseChanged = false, bool replayData = true)
		{
			SetDepthStart(_depthStart, SetActions.ForceChange);
			SetDepthEnd(_depthEnd, SetActions.ForceChange);
			SetIndexStart(_indexStart, SetActions.ForceChange);
			SetActions setActions = SetActions.ForceChange | (raiseChanged ? SetActions.RaiseChanged : SetActions.SetValue) | (replayData ? SetActions.ReplayData : SetActions.SetValue);
			SetIndexEnd(_indexEnd, setActions);
		}

		private void SetThreshold(double value, SetActions setActions = SetActions.SetValue)
		{
			double clipped = MathUtils.Clip(value, MinimumThreshold, MaximumThreshold);
			// The comparison is approximate, so a change within tolerance is ignored and raises
			// nothing.
			if (Comparison.AreApproximatelyEqual(_threshold, clipped))
			{
				return;
			}

			_threshold = clipped;
			if (setActions.HasFlag(SetActions.RaiseChanged))
			{
				RaiseChanged();
			}
		}

		private void SetDepthStart(double value, SetActions setActions = SetActions.SetValue)
		{
			double clipped = MathUtils.Clip(value, MinimumDepthStart, MaximumDepthStart);
			// Without ForceChange, a value approximately equal to the current one returns early,
			// before any event.
			if (setActions.HasFlag(SetActions.ForceChange) == false && Comparison.AreApproximatelyEqual(_depthStart, clipped))
			{
				return;
			}

			// Moving the start keeps the width unless the zone caps it. With depth 10..20, start
			// 15 gives 15..25, but a MaximumDepthEnd of 22 cuts it to 15..22; the end never falls
			// below start plus one step.
			double span = _depthEnd - _depthStart;
			_depthStart = clipped;
			double depthEnd = _depthStart + span;
			_depthEnd = MathUtils.Clip(depthEnd, _depthStart + MinimumDepthWidth, MaximumDepthEnd);

			if (setActions.HasFlag(SetActions.RaiseChanged))
			{
				RaiseChanged();
			}

			if (setActions.HasFlag(SetActions.ReplayData))
			{
				RaiseDataPlaybackNeeded(BoxGateComponents.Depth);
			}
		}

		private void SetDepthEnd(double value, SetActions setActions = SetActions.SetValue)
		{
			double clipped = MathUtils.Clip(value, MinimumDepthEnd, MaximumDepthEnd);
			if (setActions.HasFlag(SetActions.ForceChange) == false && Comparison.AreApproximatelyEqual(_depthEnd, clipped))
			{
				return;
			}

			_depthEnd = clipped;
			// The start moves down only when needed to keep one step of width: with step 1 and
			// start 11.5, an end of 12 pulls the start to 11.
			_depthStart = Math.Min(_depthStart, _depthEnd - MinimumDepthWidth);

			if (setActions.HasFlag(SetActions.RaiseChanged))
			{
				RaiseChanged();
			}

			if (setActions.HasFlag(SetActions.ReplayData))
			{
				RaiseDataPlaybackNeeded(BoxGateComponents.Depth);
			}
		}

		private void SetIndexStart(double value, SetActions setActions = SetActions.SetValue)
		{
			if (_bindIndexToZone)
			{
				// While bound, any requested start is replaced by the zone minimum, so the index
				// start cannot move away from it.
				value = MinimumIndexStart;
			}

			double clipped = MathUtils.Clip(value, MinimumIndexStart, MaximumIndexStart);
			if (setActions.HasFlag(SetActions.ForceChange) == false && Comparison.AreApproximatelyEqual(_indexStart, clipped))
			{
				return;
			}

			double span = _indexEnd - _indexStart;
			_indexStart = clipped;
			double indexEnd = _indexStart + span;
			// Same width-keeping rule as SetDepthStart, applied to the index axis.
			_indexEnd = MathUtils.Clip(indexEnd, _indexStart + MinimumIndexWidth, MaximumIndexEnd);

			if (setActions.HasFlag(SetActions.RaiseChanged))
			{
				RaiseChanged();
			}

			if (setActions.HasFlag(SetActions.ReplayData))
			{
				RaiseDataPlaybackNeeded(BoxGateComponents.Index);
			}
		}

		private void SetIndexEnd(double value, SetActions setActions = SetActions.SetValue)
		{
			if (_bindIndexToZone)
			{
				// While bound, the end is forced to the zone maximum whatever value is passed.
				value = MaximumIndexEnd;
			}

			double clipped = MathUtils.Clip(value, MinimumIndexEnd, MaximumIndexEnd);
			if (setActions.HasFlag(SetActions.ForceChange) == false && Comparison.AreApproximatelyEqual(_indexEnd, clipped))
			{
				return;
			}

			_indexEnd = clipped;
			_indexStart = Math.Min(_indexStart, _indexEnd - MinimumIndexWidth);

			if (setActions.HasFlag(SetActions.RaiseChanged))
			{
				RaiseChanged();
			}

			if (setActions.HasFlag(SetActions.ReplayData))
			{
				RaiseDataPlaybackNeeded(BoxGateComponents.Index);
			}
		}

		private void RaiseChanged()
		{
			// The setup-changed raiser is notified before Changed handlers run.
			_setupChangedEventRaiser?.RaiseSetupChangedEvent();
			Changed?.Invoke();
		}

		private void RaiseDataPlaybackNeeded(BoxGateComponents gateComponents)
		{
			DataPlaybackNeeded?.Invoke(gateComponents);
		}
	}
}
