using System;
using System.Collections.Generic;
using BaseUtil.Net.Data;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.Model.Data;
using Minoza.Model.Generic;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Zoom;

namespace Minoza.Model.Inspection
{
#pragma warning disable 1591
	/// <summary>
	/// Contains axes which are built by merging axes
	/// of all the groups with the focusing law ID strictly smaller than a given focusing law ID.
	/// </summary>
	internal sealed class PatchAxisContainer : IDisposable, IPatchAxisContainer, IMergedAxisUpdater
#pragma warning restore 1591
	{
		/// <summary>
		/// Both merged axes are in millimetres, as the groups' data-area patches are, and the
		/// ModelAxis wrappers built on them add zoom and pan.
		/// </summary>
		readonly MergedAxis _mergedScanAxis = new MergedAxis(UnitType.Millimeter);
		readonly MergedAxis _mergedIndexAxis = new MergedAxis(UnitType.Millimeter);
		private readonly ModelAxis _modelScanAxis;
		private readonly ModelAxis _modelIndexAxis;
		private readonly IGroupCollectionQueries _groupCollectionQueries;
		private readonly IChoiceValue<IGroup> _currentGroupAccessor;

		/// <summary>
		/// Scan axis containing all the merged scan axes.
		/// </summary>
		public IModelAxis Scan { get { return _modelScanAxis; } }

		/// <summary>
		/// Index axis containing all the merged index axes.
		/// </summary>
		public IModelAxis Index { get { return _modelIndexAxis; } }

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="groupCollectionQueries">Group collection used by this object.</param>
		/// <param name="currentGroupAccessor">Interface allowing to retrieve the current group.</param>
		/// <param name="zoomAvailabilityRules">The zoom availability rules.</param>
		public PatchAxisContainer(IGroupCollectionQueries groupCollectionQueries, IChoiceValue<IGroup> currentGroupAccessor, IZoomAvailabilityRules zoomAvailabilityRules)
		{
			// zoomAvailabilityRules is not checked for null here and goes straight to the
			// ModelAxis wrappers.
			if (groupCollectionQueries == null) { throw new ArgumentNullException(nameof(groupCollectionQueries)); }
			if (currentGroupAccessor == null) { throw new ArgumentNullException(nameof(currentGroupAccessor)); }

			_groupCollectionQueries = groupCollectionQueries;
			_currentGroupAccessor = currentGroupAccessor;

			_modelScanAxis = new ModelAxis(_mergedScanAxis, zoomAvailabilityRules, AxisType.Scan);
			_modelIndexAxis = new ModelAxis(_mergedIndexAxis, zoomAvailabilityRules, AxisType.Index);
		}

		/// <summary>
		/// Disposes this instance.
		/// </summary>
		public void Dispose()
		{
			// Each model axis is disposed before the merged axis it wraps.
			_modelScanAxis.Dispose();
			_mergedScanAxis.Dispose();
			_modelIndexAxis.Dispose();
			_mergedIndexAxis.Dispose();
		}

		/// <summary>
		/// Sets the group ids of the groups with lower focusing law IDs that must be merged for computing the new axes.
		/// Note that the current group must be included in computing the axes in some cases.
		/// This is the only reason why the current group is not merged with the others.
		/// </summary>
		/// <param name="ids">Group ids of the groups with lower focusing law IDs.</param>
		/// <param name="includeCurrentGroup">Whether to include the current group.</param>
		public void SetGroupIds(IEnumerable<UInt32> ids, bool includeCurrentGroup)
		{
			// GetScanAxes is lazy, so groups are looked up while Swap enumerates the result, and
			// ids are read once for the scan axes and again for the index axes; a single-use
			// sequence would leave the index axes empty.
			var scanAxes = GetScanAxes(ids, includeCurrentGroup);
			_mergedScanAxis.Swap(scanAxes);
			// adjustFromPreviousLimits is true here because the merged extent has changed, whereas
			// Update passes false.
			_modelScanAxis.UpdateZoomPan(adjustFromPreviousLimits: true);

			var indexAxes = GetIndexAxes(ids, includeCurrentGroup);
			_mergedIndexAxis.Swap(indexAxes);
			_modelIndexAxis.UpdateZoomPan(adjustFromPreviousLimits: true);
		}

		/// <summary>
		/// Notifies to this instance that the axes can be updated if needed.
		/// </summary>
		public void Update()
		{
			// Only zoom and pan are refreshed; the set of merged groups stays as the last
			// SetGroupIds left it.
			_modelScanAxis.UpdateZoomPan(adjustFromPreviousLimits: false);
			_modelIndexAxis.UpdateZoomPan(adjustFromPreviousLimits: false);
		}

		private IEnumerable<IReadOnlyAxis> GetScanAxes(IEnumerable<UInt32> groupIds, bool includeCurrentGroup)
		{
			foreach (var id in groupIds)
			{
				IInternalGroup group = _groupCollectionQueries.GetById(id);
				yield return group.InternalPatch.ScanAxis;
			}

			// The current group is appended last and looked up by its ID at enumeration time, so a
			// change of current group between calls is picked up.
			if (includeCurrentGroup)
			{
				var currentGroupId = _currentGroupAccessor.Value.ID;
				IInternalGroup currentGroup = _groupCollectionQueries.GetById(currentGroupId);
				yield return currentGroup.InternalPatch.ScanAxis;
			}
		}
		private IEnumerable<IReadOnlyAxis> GetIndexAxes(IEnumerable<UInt32> groupIds, bool includeCurrentGroup)
		{
			foreach (var id in groupIds)
			{
				IInternalGroup group = _groupCollectionQueries.GetById(id);
				yield return group.InternalPatch.IndexAxis;
			}
			if (includeCurrentGroup)
			{
				var currentGroupId = _currentGroupAccessor.Value.ID;
				IInternalGroup currentGroup = _groupCollectionQueries.GetById(currentGroupId);
				yield return currentGroup.InternalPatch.IndexAxis;
			}
		}
	}
}
