/*
 * Keeps a group's index position and its selected context in step in both directions, and can also
 * derive a read-only playback index position from either side. The constructor reads the group's
 * probe index offset and context selector, can push the current index into the context selection,
 * can create the playback value, and only then subscribes to events. A change to the index
 * position or the probe offset recomputes the context and the playback value. A change to the
 * selected context ID recomputes the index position and the playback value. Two flags stop each
 * write from echoing back through the other side's event, and Dispose unsubscribes.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Inspection
{
	/// <summary>
	/// Synchronizes the index position and the current Context.
	/// </summary>
	internal sealed class ContextIndexSynchronizer : IDisposable
	{
		private readonly IBoundedValue<double> _indexPosition;
		private readonly IBoundedValue<double> _probeIndexOffset;
		private readonly IContextSelector _contextSelector;
		private readonly IndexPositionConverter _indexPositionConverter;
		/// <summary>
		/// Null unless canUpdatePlaybackIndexPosition is true; every write to it is guarded by
		/// _canUpdatePlaybackIndexPosition, so the two always agree.
		/// </summary>
		private readonly ObservableValue<long> _playbackIndexPosition;

		private readonly bool _canSynchronizeIndexPositionAndCurrentContext;
		private readonly bool _canUpdatePlaybackIndexPosition;

		private readonly IInternalGroup _currentGroup;
		private readonly bool _inAcquisition;

		/// <summary>
		/// Re-entrancy guards: one is set while this class writes one side, so the change event
		/// raised on that side is not turned into a write back to the other.
		/// </summary>
		bool _ignoreContextEvents;
		bool _ignoreIndexEvents;

		/// <summary>
		/// Playback index position provided by this class.
		/// Null if updates are not required.
		/// </summary>
		public IObservableValue<long> PlaybackIndexPosition => _playbackIndexPosition;

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="indexPosition">The index position.</param>
		/// <param name="currentGroup">The current group.</param>
		/// <param name="dataArea">The root of the data model.</param>
		/// <param name="canSynchronizeIndexPositionAndCurrentContext">Whether to synchronize index position and current context.</param>
		/// <param name="canUpdatePlaybackIndexPosition">Whether to update the playback index position</param>
		/// <param name="inAcquisition">Are we in acquisition ?</param>
		public ContextIndexSynchronizer(IBoundedValue<double> indexPosition, IInternalGroup currentGroup, IDataArea dataArea, bool canSynchronizeIndexPositionAndCurrentContext, bool canUpdatePlaybackIndexPosition, bool inAcquisition)
		{
			indexPosition.ThrowIfNull(nameof(indexPosition));
			currentGroup.ThrowIfNull(nameof(currentGroup));
			dataArea.ThrowIfNull(nameof(dataArea));

			_currentGroup = currentGroup;
			_indexPosition = indexPosition;
			// The probe index offset goes into every conversion, and its changes go to the same
			// handler as index position changes.
			_probeIndexOffset = currentGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning.IndexOffset;
			_contextSelector = currentGroup.FormationSettings.Contexts.Value.ContextSelector;
			_canSynchronizeIndexPositionAndCurrentContext = canSynchronizeIndexPositionAndCurrentContext;
			_canUpdatePlaybackIndexPosition = canUpdatePlaybackIndexPosition;
			_indexPositionConverter = new IndexPositionConverter(dataArea);
			_inAcquisition = inAcquisition;

			if (canSynchronizeIndexPositionAndCurrentContext)
			{
				// Runs before RegisterToEvents, so the selection change it causes is not handled
				// by OnCurrentContextIdChanged and does not rewrite the index position.
				UpdateCurrentContextFromIndexPosition();
			}

			if (canUpdatePlaybackIndexPosition)
			{
				_playbackIndexPosition = CreatePlaybackIndexPositionObservableValue();
				UpdatePlaybackIndexPositionFromIndexPosition();
			}

			RegisterToEvents();
		}

		public void Dispose()
		{
			UnregisterFromEvents();
			// The null-conditional is needed because the playback value exists only when playback
			// updates were enabled.
			_playbackIndexPosition?.Dispose();
		}

		void RegisterToEvents()
		{
			_indexPosition.ValueChanged += OnIndexPositionOrOffsetChanged;
			_probeIndexOffset.ValueChanged += OnIndexPositionOrOffsetChanged;
			_contextSelector.SelectedContextID.PropertyChanged += OnCurrentContextIdChanged;
		}

		void UnregisterFromEvents()
		{
			_indexPosition.ValueChanged -= OnIndexPositionOrOffsetChanged;
			_probeIndexOffset.ValueChanged -= OnIndexPositionOrOffsetChanged;
			_contextSelector.SelectedContextID.PropertyChanged -= OnCurrentContextIdChanged;
		}

		void OnIndexPositionOrOffsetChanged(object sender, EventArgs e)
		{
			if (_ignoreIndexEvents)
				return;

			if (_canSynchronizeIndexPositionAndCurrentContext)
			{
				// SelectContextById raises PropertyChanged on the selected context ID; the flag
				// stops that event from writing a context-derived index position over the one the
				// user just set.
				_ignoreContextEvents = true;
				UpdateCurrentContextFromIndexPosition();
				_ignoreContextEvents = false;
			}

			if (_canUpdatePlaybackIndexPosition)
			{
				// This runs outside the guard and is computed from the raw index position, not
				// from the context just selected.
				UpdatePlaybackIndexPositionFromIndexPosition();
			}
		}

		void OnCurrentContextIdChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Only changes to the Value property count; any other property notification from
			// SelectedContextID is ignored.
			if (_ignoreContextEvents ||
				e.PropertyName != nameof(_contextSelector.SelectedContextID.Value))
				return;

			if (_canSynchronizeIndexPositionAndCurrentContext)
			{
				// Writing the index position raises ValueChanged, and this flag stops
				// OnIndexPositionOrOffsetChanged from selecting a context again.
				_ignoreIndexEvents = true;
				UpdateIndexPositionFromCurrentContext();
				_ignoreIndexEvents = false;
			}

			if (_canUpdatePlaybackIndexPosition)
			{
				// The playback value is derived from the context here, not from the index position
				// written just above.
				UpdatePlaybackIndexPositionFromCurrentContext();
			}
		}

		void UpdateIndexPositionFromCurrentContext()
		{
			var contextID = _contextSelector.SelectedContextID.Value;
			var contextCount = _contextSelector.Contexts.AvailableValues.Count;
			var linearAtZeroPositionOffset = GetLinearAtZeroPositionOffset();
			// The converter works on a position shifted by the linear-at-zero offset, and the
			// result is shifted back at the end. For example, with index 10 and offset 5 the
			// converter gets 15; if it returns 20, the stored index is 15. When the offset is 0
			// both shifts cancel.
			var indexPosition = _indexPosition.Value + linearAtZeroPositionOffset;
			var firstBeamToZeroIndexOffset = GetFirstBeamToZeroIndexOffset();
			var newIndexPosition = _indexPositionConverter.ContextIndexToIndexPosition(contextID, contextCount, indexPosition,
				_indexPosition.Unit, _probeIndexOffset.Value, _probeIndexOffset.Unit, firstBeamToZeroIndexOffset);
			_indexPosition.Value = newIndexPosition - linearAtZeroPositionOffset;
		}

		/// <summary>
		/// Nonzero only for linear groups outside acquisition, BusinessCore's offset (in metres) in
		/// the index position's unit; every other case passes 0.0 to the converter.
		/// </summary>
		private double GetFirstBeamToZeroIndexOffset()
		{
			return _currentGroup.FormationSettings.Type.Value == FormationType.Linear && !_inAcquisition ? UnitUtils.Convert(_currentGroup.BusinessPhasedArrayConventionalGroup.GetFirstBeamToZeroIndexOffset(), UnitType.Meter, _indexPosition.Unit) : 0.0;
		}

		private double GetLinearAtZeroPositionOffset()
		{
			// Returns the probe index offset only for LinearAtZero groups during acquisition, and
			// 0.0 otherwise.
			return _currentGroup.FormationSettings.Type.Value == FormationType.LinearAtZero && _inAcquisition ? _probeIndexOffset.Value : 0.0;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Accepted")]
		void UpdateCurrentContextFromIndexPosition()
		{
			var contextCount = _contextSelector.Contexts.AvailableValues.Count;
			var linearAtZeroPositionOffset = GetLinearAtZeroPositionOffset();
			var indexPosition = _indexPosition.Value + linearAtZeroPositionOffset;
			var firstBeamToZeroIndexOffset = GetFirstBeamToZeroIndexOffset();
			// The converter gets the context count, so its result is a context ID within the
			// contexts that are available.
			var contextID = _indexPositionConverter.IndexPositionToContextIndex(indexPosition, _indexPosition.Unit,
				contextCount, _probeIndexOffset.Value, _probeIndexOffset.Unit, firstBeamToZeroIndexOffset);
			_currentGroup.SelectContextById(contextID);
		}

		void UpdatePlaybackIndexPositionFromCurrentContext()
		{
			var contextID = _contextSelector.SelectedContextID.Value;
			var contextCount = _contextSelector.Contexts.AvailableValues.Count;
			var firstBeamToZeroIndexOffset = GetFirstBeamToZeroIndexOffset();
			// Unlike the index-position paths, this conversion applies no linear-at-zero shift; it
			// passes the unshifted index position.
			var indexPositionInUmShifted = _indexPositionConverter.ContextIndexToPlaybackIndexPosition(contextID, contextCount, _indexPosition.Value, _indexPosition.Unit, _probeIndexOffset.Value, _probeIndexOffset.Unit, firstBeamToZeroIndexOffset);

			_playbackIndexPosition.SetValue(indexPositionInUmShifted);
		}

		void UpdatePlaybackIndexPositionFromIndexPosition()
		{
			var contextCount = _contextSelector.Contexts.AvailableValues.Count;
			var firstBeamToZeroIndexOffset = GetFirstBeamToZeroIndexOffset();
			var indexPosition = _indexPositionConverter.IndexPositionToPlaybackIndexPosition(_indexPosition.Value, _indexPosition.Unit, contextCount, _probeIndexOffset.Value, _probeIndexOffset.Unit, firstBeamToZeroIndexOffset);

			_playbackIndexPosition.SetValue(indexPosition);
		}

		/// <summary>
		/// Starts at 0, has no unit and is read-only, so consumers can observe it while only this
		/// class sets it, through SetValue.
		/// </summary>
		static ObservableValue<long> CreatePlaybackIndexPositionObservableValue()
		{
			return new ObservableValueBuilder<long>("ContextIndexSynchronizer")
					.SetValue(0)
					.SetUnitType(UnitType.None)
					.SetReadOnly(true)
					.BuildResult("PlaybackIndexPosition");
		}
	}
}
