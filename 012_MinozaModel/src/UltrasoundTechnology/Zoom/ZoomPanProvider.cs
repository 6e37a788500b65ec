using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Inspection;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	/// <summary>
	/// Resolves zoom/pan instances by identifier. Lookup order is: the shared patch-axis instances,
	/// then the linkers, then the group's own instances.
	/// </summary>
	internal class ZoomPanProvider : IZoomPanProvider
	{
		private readonly IGroupCollectionQueries _groupsQueries;
		private readonly IReadOnlyChoiceProperty<InspectionType> _inspectionType;

		private readonly IReadOnlyDictionary<AxisType, IZoomPan> _externalInstances;
		/// <summary>
		/// Stays null until SetLinkers is called. Every lookup treats null as "no linkers".
		/// </summary>
		private IZoomAndPanLinkerCollection _linkerCollection;

		/// <summary>
		/// Creates new instance of the <see cref="ZoomPanProvider"/> class.
		/// </summary>
		public ZoomPanProvider(
			IGroupCollectionQueries groupsQueries,
			IPatchAxisContainer patchAxisContainer,
			IReadOnlyChoiceProperty<InspectionType> inspectionType)
		{
			groupsQueries.ThrowIfNull(nameof(groupsQueries));
			patchAxisContainer.ThrowIfNull(nameof(patchAxisContainer));
			inspectionType.ThrowIfNull(nameof(inspectionType));

			_groupsQueries = groupsQueries;
			_inspectionType = inspectionType;

			// Scan and VolumetricScan map to the same Scan instance, so that instance appears
			// twice in Values. VolumetricScan is always resolved here, which matters because group
			// Zooms hold no VolumetricScan entry.
			_externalInstances = new Dictionary<AxisType, IZoomPan>
			{
				[AxisType.Scan] = patchAxisContainer.Scan.Zoom
				, [AxisType.VolumetricScan] = patchAxisContainer.Scan.Zoom
				, [AxisType.VolumetricIndex] = patchAxisContainer.Index.Zoom
			};
		}

		/// <summary>
		/// Sets the <see cref="IZoomAndPanLinkerCollection"/> collection.
		/// </summary>
		public void SetLinkers(IZoomAndPanLinkerCollection linkerCollection) { _linkerCollection = linkerCollection; }

		/// <summary>
		/// Returns all available instances of <see cref="IZoomPan"/> throughout the system.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IZoomPan> GetAll()
		{
			var linkedInstances = GetLinkedInstances();
			var paletteInstances = new List<IZoomPan>(linkedInstances.Values);
			paletteInstances.AddRange(_externalInstances.Values);

			// Axis types served by linkers or by the shared instances are skipped in the group
			// lists, so each axis is covered either by one shared instance or by one instance per
			// group, never both.
			var axisTypesToIgnore = linkedInstances.Keys.Union(_externalInstances.Keys).ToArray();
			var dataInstances = GetAllGroupInstancesBut(axisTypesToIgnore);

			// The result holds linked and shared instances first, then group axis instances, then
			// group palette instances.
			var zoomPans = new List<IZoomPan>(paletteInstances);
			zoomPans.AddRange(dataInstances);
			return zoomPans;
		}

		/// <summary>
		/// Returns all available instances of data <see cref="IZoomPan"/> throughout the system.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IZoomPan> GetAllDataZoomPan()
		{
			var linkedInstances = GetLinkedInstances();
			var paletteInstances = new List<IZoomPan>(linkedInstances.Values);
			paletteInstances.AddRange(_externalInstances.Values);

			// Same as GetAll, but group palette instances are left out.
			var axisTypesToIgnore = linkedInstances.Keys.Union(_externalInstances.Keys).ToArray();
			var dataInstances = GetAllAxisTypeGroupInstancesBut(axisTypesToIgnore);

			var zoomPans = new List<IZoomPan>(paletteInstances);
			zoomPans.AddRange(dataInstances);
			return zoomPans;
		}

		/// <summary>
		/// Returns all available instances of palette <see cref="IZoomPan"/> throughout the system.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IZoomPan> GetAllPaletteZoomPan()
		{
			return GetAllPaletteTypeGroupInstances();
		}

		/// <summary>
		/// Returns the instances of <see cref="IZoomPan"/> according to the specified <see cref="ZoomPanIdentifier"/>.
		/// </summary>
		/// <returns></returns>
		public IZoomPan Get(ZoomPanIdentifier identifier)
		{
			// Throws InvalidOperationException when neither an axis nor a palette type is set, for
			// example for a default identifier.
			identifier.EnsureValid();

			IZoomPan zoomPan;
			// Index (the S-scan's axis, drawn with the group's own zoom) has no shared instance: it
			// is resolved through the linkers or the group, in a raster as in a one-line scan.
			if (GetCheckForExternalZoomPan(identifier)
				&& TryGetExternalZoomPan(identifier, out zoomPan))
			{
				return zoomPan;
			}

			if (TryGetLinkedZoomPan(identifier, out zoomPan))
			{
				return zoomPan;
			}

			// An unknown group id yields null rather than an exception.
			if (!_groupsQueries.TryGetById(identifier.GroupIdentifier, out IInternalGroup group))
			{
				return null;
			}

			zoomPan = GetZoomPan(group.Zooms, identifier);
			return zoomPan;
		}

		private bool GetCheckForExternalZoomPan(ZoomPanIdentifier identifier)
		{
			if (identifier.AxisType.HasValue
				&& identifier.AxisType.Value == AxisType.Index
				&& _inspectionType.Value == InspectionType.OneLineScan)
			{
				return false;
			}

			return true;
		}

		private bool TryGetExternalZoomPan(ZoomPanIdentifier identifier, out IZoomPan zoomPan)
		{
			if (identifier.AxisType.HasValue)
			{
				return _externalInstances.TryGetValue(identifier.AxisType.Value, out zoomPan);
			}

			zoomPan = null;
			return false;
		}

		private bool TryGetLinkedZoomPan(ZoomPanIdentifier identifier, out IZoomPan zoomPan)
		{
			// Palette identifiers are never linked.
			if (!identifier.AxisType.HasValue || _linkerCollection == null)
			{
				zoomPan = null;
				return false;
			}

			if (!_linkerCollection.TryGet(identifier.AxisType.Value, out var linker))
			{
				zoomPan = null;
				return false;
			}

			zoomPan = linker.LinkedZoomPan;
			return true;
		}

		private static IZoomPan GetZoomPan(IZooms zooms, ZoomPanIdentifier identifier)
		{
			if (identifier.AxisType.HasValue)
			{
				return zooms.GetZoomPan(identifier.AxisType.Value);
			}

			// Reaching here means AxisType is null, and the EnsureValid call in Get guarantees
			// PaletteType is then set.
			return zooms.GetZoomPan(identifier.PaletteType.Value);
		}

		private IReadOnlyDictionary<AxisType, IZoomPan> GetLinkedInstances()
		{
			var dictionary = new Dictionary<AxisType, IZoomPan>();
			if (_linkerCollection == null)
			{
				return dictionary;
			}

			// Only axis types that the linker collection reports are added, so the dictionary may
			// be empty.
			foreach (AxisType type in System.Enum.GetValues(typeof(AxisType)))
			{
				if (_linkerCollection.TryGet(type, out var linker))
				{
					dictionary.Add(type, linker.LinkedZoomPan);
				}
			}

			return dictionary;
		}

		private IEnumerable<IZoomPan> GetAllGroupInstancesBut(AxisType[] axisTypesToIgnore)
		{
			var zoomPans = new List<IZoomPan>();

			var axisInstances = GetAllAxisTypeGroupInstancesBut(axisTypesToIgnore);
			zoomPans.AddRange(axisInstances);

			var paletteInstances = GetAllPaletteTypeGroupInstances();
			zoomPans.AddRange(paletteInstances);

			return zoomPans;
		}

		private IEnumerable<IZoomPan> GetAllAxisTypeGroupInstancesBut(AxisType[] axisTypesToIgnore)
		{
			var zoomPans = new List<IZoomPan>();

			foreach (AxisType type in EnumUtils.GetAllValuesBut(axisTypesToIgnore))
			{
				var instances = GetAllGroupsZoomPan(type);
				zoomPans.AddRange(instances);
			}

			return zoomPans;
		}

		/// <summary>
		/// This is lazy and yields one instance per group. The groups are read when AddRange
		/// enumerates it.
		/// </summary>
		private IEnumerable<IZoomPan> GetAllGroupsZoomPan(AxisType type)
		{
			foreach (var group in _groupsQueries.GetAll())
			{
				yield return group.Zooms.GetZoomPan(type);
			}
		}

		private IEnumerable<IZoomPan> GetAllPaletteTypeGroupInstances()
		{
			var zoomPans = new List<IZoomPan>();

			foreach (var type in EnumUtils.GetAllValues<Display.Palette.PaletteType>())
			{
				var instances = GetAllGroupsZoomPan(type);
				zoomPans.AddRange(instances);
			}

			return zoomPans;
		}

		private IEnumerable<IZoomPan> GetAllGroupsZoomPan(Display.Palette.PaletteType type)
		{
			foreach (var group in _groupsQueries.GetAll())
			{
				yield return group.Zooms.GetZoomPan(type);
			}
		}
	}
}
