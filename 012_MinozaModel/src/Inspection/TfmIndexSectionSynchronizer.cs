/*
 * Keeps a TFM group's index position and the volumetric index position (a value inside the
 * computation zone) in step, but only outside acquisition. The constructor converts the current
 * index position into a section value and records the actual section number, then subscribes.
 * Changes to the index position or the index offset recompute both. A volumetric change maps back
 * to an index position using the section value together with the last stored actual section.
 * During acquisition the handlers return at once, although they stay registered until Dispose.
 */
using System;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value;
using Minoza.BusinessCore;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Position;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.Inspection
{
	/// <summary>
	/// Synchronizes the index scanner's values and the volumetric scanner's values
	/// </summary>
	internal sealed class TfmIndexSectionSynchronizer : IDisposable
	{
		private readonly IBoundedValue<double> _indexPosition;
		private readonly IBoundedValue<double> _indexOffset;
		private readonly IndexPositionConverter _indexPositionConverter;
		private readonly IEditablePosition _volumetricIndexPosition;
		private readonly ITotalFocusingMethodComputationZone _computationZone;
		private readonly IInternalGroup _group;

		bool _ignoreVolumetricIndexChangedEvents;
		bool _ignoreIndexChangedEvents;
		/// <summary>
		/// The last result of CalculateTfmActualSection, read when a volumetric value is mapped
		/// back to an index position; it stays 0 when the object is built in acquisition.
		/// </summary>
		private int _actualSection;
		private readonly bool _inAcquisition;

		/// <summary>
		/// Class constructor.
		/// </summary>
		/// <param name="indexPosition">The index position to synchronize.</param>
		/// <param name="currentGroup">The group where the data will be browsed.</param>
		/// <param name="dataArea">The root of the data model.</param>
		/// <param name="volumetricIndexPosition">Interface to the volumetric index position used by this class.</param>
		/// <param name="inAcquisition">Are we in acquisition ?</param>
		public TfmIndexSectionSynchronizer(IBoundedValue<double> indexPosition, IInternalGroup currentGroup, IDataArea dataArea, IEditablePosition volumetricIndexPosition, bool inAcquisition)
		{
			indexPosition.ThrowIfNull(nameof(indexPosition));
			currentGroup.ThrowIfNull(nameof(currentGroup));
			dataArea.ThrowIfNull(nameof(dataArea));

			_indexPosition = indexPosition;
			_indexOffset = currentGroup.InternalProbeAssembly.InternalMechanicalSettings.ProbePositioning.IndexOffset;
			_volumetricIndexPosition = volumetricIndexPosition;
			_computationZone = currentGroup.BusinessTotalFocusingMethodGroup.ComputationZone;
			_group = currentGroup;
			_indexPositionConverter = new IndexPositionConverter(dataArea);
			_inAcquisition = inAcquisition;

			// No initial sync happens in acquisition, so the volumetric position keeps whatever
			// value it had.
			if (!inAcquisition)
			{
				UpdateIndexSectionFromIndex();
				UpdateSectionBoundaries();
			}

			RegisterToEvents();
		}

		public void Dispose()
		{
			UnregisterFromEvents();
		}

		void RegisterToEvents()
		{
			_indexPosition.ValueChanged += OnIndexPositionOrOffsetChanged;
			_indexOffset.ValueChanged += OnIndexPositionOrOffsetChanged;
			_volumetricIndexPosition.PositionChanged += OnVolumetricIndexChanged;
		}

		void UnregisterFromEvents()
		{
			_indexPosition.ValueChanged -= OnIndexPositionOrOffsetChanged;
			_indexOffset.ValueChanged -= OnIndexPositionOrOffsetChanged;
			_volumetricIndexPosition.PositionChanged -= OnVolumetricIndexChanged;
		}

		void OnIndexPositionOrOffsetChanged(object sender, EventArgs e)
		{
			if (_inAcquisition)
				return;

			if (_ignoreIndexChangedEvents )
				return;

			// SetValueAndRaiseChangedEvent raises PositionChanged; the flag stops
			// OnVolumetricIndexChanged from writing the index position back.
			_ignoreVolumetricIndexChangedEvents = true;
			UpdateIndexSectionFromIndex();
			_ignoreVolumetricIndexChangedEvents = false;

			// The boundaries are recomputed from the index position after the section update,
			// outside the guard.
			UpdateSectionBoundaries();
		}
		
		/// <summary>
		/// Updates the index section from the index value
		/// </summary>
		void UpdateIndexSectionFromIndex()
		{
			// The computation zone limits are read on every call, so the current zone is always
			// the one used.
			var indexOffsetMinimum = _computationZone.IndexOffsetMinimum.Value;
			var indexOffsetMaximum = _computationZone.IndexOffsetMaximum.Value;

			var indexSection = _indexPositionConverter.IndexPositionToIndexSection(
						_indexPosition.Value,
						indexOffsetMinimum,
						indexOffsetMaximum,
						_indexOffset.Value,
						_indexOffset.Unit,
						_indexPosition.Unit);

			_volumetricIndexPosition.SetValueAndRaiseChangedEvent(indexSection);
		}

		void UpdateSectionBoundaries()
		{
			var indexOffsetMinimum = _computationZone.IndexOffsetMinimum.Value;
			var indexOffsetMaximum = _computationZone.IndexOffsetMaximum.Value;
			// Uses the group's TFM context count.
			_actualSection = _indexPositionConverter.CalculateTfmActualSection(
				_indexPosition.Value,
				indexOffsetMinimum,
				indexOffsetMaximum,
				_indexOffset.Value,
				_group.BusinessTotalFocusingMethodGroup.ContextsCount,
				_indexPosition.Unit,
				_indexOffset.Unit);
		}

		void OnVolumetricIndexChanged(object sender, double e)
		{
			if (_inAcquisition)
				return;

			if (_ignoreVolumetricIndexChangedEvents)
				return;

			// Writing _indexPosition.Value raises ValueChanged; this flag stops that event from
			// recomputing the section from the new index position.
			_ignoreIndexChangedEvents = true;

			var indexMinimum = _computationZone.IndexOffsetMinimum.Value;
			var indexMaximum = _computationZone.IndexOffsetMaximum.Value;
			// _actualSection is not recomputed here, so the volumetric value is interpreted within
			// the section found at the last index update.
			_indexPosition.Value = _indexPositionConverter.IndexSectionToIndexPosition(_volumetricIndexPosition.Value, _actualSection, indexMinimum, indexMaximum, _indexOffset.Value, _indexPosition.Unit, _indexOffset.Unit);

			_ignoreIndexChangedEvents = false;
		}
	}
}
