/*
 * Brings the zoomable flag of every group's zoom/pan instances in line with the availability
 * rules. It builds one record per group for each axis type except VolumetricScan and for each
 * palette type. It first resets instances that are zoomable but no longer allowed, while they
 * still report zoomable. It then writes the rule's outcome into each instance whose flag differs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Tool;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	internal sealed class ZoomAvailabilityUpdater : IZoomAvailabilityUpdater
	{
		private readonly IEnumerable<IInternalGroup> _groups;
		private readonly IZoomCommand _noPlaybackZoomCommand;
		private readonly IZoomAvailabilityRules _zoomAvailabilityRules;

		/// <summary>
		/// Creates a new instance of the <see cref="ZoomAvailabilityUpdater"/> class.
		/// </summary>
		public ZoomAvailabilityUpdater(
			IEnumerable<IInternalGroup> groups,
			IZoomCommand noPlaybackZoomCommand,
			IZoomAvailabilityRules zoomAvailabilityRules)
		{
			if (groups == null)
			{
				throw new ArgumentNullException(nameof(groups));
			}

			if (noPlaybackZoomCommand == null)
			{
				throw new ArgumentNullException(nameof(noPlaybackZoomCommand));
			}

			if (zoomAvailabilityRules == null)
			{
				throw new ArgumentNullException(nameof(zoomAvailabilityRules));
			}

			_groups = groups;
			_noPlaybackZoomCommand = noPlaybackZoomCommand;
			_zoomAvailabilityRules = zoomAvailabilityRules;
		}

		/// <summary>
		/// Updates the availability of all zooms.
		/// </summary>
		public void UpdateAllZoomsAvailability()
		{
			// ToList evaluates the lazy enumeration once. Both passes then work on the same
			// records instead of querying the rules and the groups again.
			var zoomPanInfos = EnumerateZoomPanAvailabilityInfos().ToList();
			ResetZooms(zoomPanInfos);
			UpdateZoomsAvailability(zoomPanInfos);
		}

		private IEnumerable<ZoomPanAvailabilityInfo> EnumerateZoomPanAvailabilityInfos()
		{
			var axisTypeZoomPanAvailabilityInfos = _groups.SelectMany(EnumerateAxisZoomPanAvailabilityInfos);
			var paletteTypeZoomPanAvailabilityInfos = _groups.SelectMany(EnumeratePaletteZoomPanAvailabilityInfo);
			// Union drops records that are equal field by field, using default struct equality.
			// Axis records and palette records carry different identifiers, so both sets are kept
			// in full unless a group appears twice in _groups.
			return axisTypeZoomPanAvailabilityInfos.Union(paletteTypeZoomPanAvailabilityInfos);
		}

		private IEnumerable<ZoomPanAvailabilityInfo> EnumerateAxisZoomPanAvailabilityInfos(IInternalGroup group)
		{
			var zooms = group.Zooms;
			// VolumetricScan is skipped because group Zooms hold no entry for it.
			foreach (var axisType in EnumUtils.GetAllValuesBut(AxisType.VolumetricScan))
			{
				// The rule answers per type only, so every group gets the same availability for a
				// given axis type.
				var isAvailable = _zoomAvailabilityRules.IsAvailable(axisType);
				var zoomPan = zooms.GetZoomPan(axisType);
				var zoomPanIdentifier = ZoomPanIdentifier.Create(group.ID, axisType);
				yield return new ZoomPanAvailabilityInfo(isAvailable, zoomPan, zoomPanIdentifier);
			}
		}

		private IEnumerable<ZoomPanAvailabilityInfo> EnumeratePaletteZoomPanAvailabilityInfo(IInternalGroup group)
		{
			var zooms = group.Zooms;
			foreach (PaletteType paletteType in Enum.GetValues(typeof(PaletteType)))
			{
				var isAvailable = _zoomAvailabilityRules.IsAvailable(paletteType);
				var zoomPan = zooms.GetZoomPan(paletteType);
				var zoomPanIdentifier = ZoomPanIdentifier.Create(group.ID, paletteType);
				yield return new ZoomPanAvailabilityInfo(isAvailable, zoomPan, zoomPanIdentifier);
			}
		}

		private void ResetZooms(IEnumerable<ZoomPanAvailabilityInfo> availabilityInfos)
		{
			var idsToReset = new List<ZoomPanIdentifier>();
			foreach (var availabilityInfo in availabilityInfos)
			{
				var isAvailable = availabilityInfo.IsAvailable;
				var zoomPan = availabilityInfo.ZoomPan;
				// Only instances that are zoomable and now disallowed are reset. For example,
				// zoomable true with rule false is reset, while zoomable false with rule false is
				// left alone.
				if (!isAvailable && zoomPan.IsZoomable)
				{
					idsToReset.Add(availabilityInfo.Identifier);
				}
			}

			// The command is called once with the whole list, even when the list is empty.
			_noPlaybackZoomCommand.ResetMultipleZoomAndPan(idsToReset);
		}

		private static void UpdateZoomsAvailability(IEnumerable<ZoomPanAvailabilityInfo> availabilityInfos)
		{
			foreach (var availabilityInfo in availabilityInfos)
			{
				var zoomPan = availabilityInfo.ZoomPan;
				var isAvailable = availabilityInfo.IsAvailable;
				// The flag is written only when it differs from the rule, so unchanged instances
				// get no SetZoomable call.
				if (zoomPan.IsZoomable != isAvailable)
				{
					zoomPan.SetZoomable(isAvailable);
				}
			}
		}

		/// <summary>
		/// Pairs one zoom/pan instance with its rule outcome and the identifier that the reset pass
		/// hands to the command.
		/// </summary>
		private readonly struct ZoomPanAvailabilityInfo
		{
			public readonly bool IsAvailable;
			public readonly IZoomPan ZoomPan;
			public readonly ZoomPanIdentifier Identifier;

			public ZoomPanAvailabilityInfo(
				bool isAvailable,
				IZoomPan zoomPan,
				ZoomPanIdentifier identifier)
			{
				IsAvailable = isAvailable;
				ZoomPan = zoomPan;
				Identifier = identifier;
			}
		}
	}
}
