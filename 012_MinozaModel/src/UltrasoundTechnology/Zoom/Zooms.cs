/*
 * Creates a group's zoom/pan instances, with each zoomable flag taken from the availability rules
 * at creation. It returns those instances by axis or palette type and copies palette zoom and pan
 * to and from setup records. Extraction writes every palette entry. Applying a setup changes only
 * zoomable palette entries that have a matching record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.File;
using Minoza.Model.Setup;
using Minoza.Model.Setup.Layout.Scan.Descriptors;
using Minoza.Model.Tool;
using PaletteType = Minoza.Model.Display.Palette.PaletteType;
using SetupPaletteType = Minoza.Model.Setup.Layout.Scan.Descriptors.PaletteType;
using SetupEnumsConverter = Minoza.Model.File.SetupEnumsConverter;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	/// <summary>
	/// Per-group store holding one ZoomPan per axis type (except VolumetricScan) and one per palette
	/// type. Every instance starts at zoom 1 and pan 0.5.
	/// </summary>
	internal class Zooms : IZooms
	{
		private const double IdleZoomFactor = 1d;
		private const double IdlePanFactor = 0.5;

		private readonly Dictionary<AxisType, IZoomPan> _zoomPans;
		private readonly Dictionary<PaletteType, IZoomPan> _paletteZoomPans;

		/// <summary>
		/// The rules are read only here, so the flags set at creation are initial values only.
		/// </summary>
		public Zooms(IZoomAvailabilityRules zoomAvailabilityRules)
		{
			if (zoomAvailabilityRules == null)
			{
				throw new ArgumentNullException(nameof(zoomAvailabilityRules));
			}

			_zoomPans = CreateZoomPanDictionary(zoomAvailabilityRules);
			_paletteZoomPans = CreatePaletteZoomPanDictionary(zoomAvailabilityRules);
		}

		public IZoomPan GetZoomPan(AxisType axisType)
		{
			// Throws KeyNotFoundException for VolumetricScan, because that key is never added.
			return _zoomPans[axisType];
		}

		public IZoomPan GetZoomPan(PaletteType paletteType)
		{
			// Every PaletteType value is added at construction. Any defined value is found, and a
			// value outside the enum throws KeyNotFoundException.
			return _paletteZoomPans[paletteType];
		}

		private static Dictionary<AxisType, IZoomPan> CreateZoomPanDictionary(IZoomAvailabilityRules zoomAvailabilityRules)
		{
			var dictionary = new Dictionary<AxisType, IZoomPan>();
			foreach (var axisType in EnumUtils.GetAllValuesBut(AxisType.VolumetricScan))
			{
				var zoomable = zoomAvailabilityRules.IsAvailable(axisType);
				dictionary.Add(axisType, new ZoomPan(IdleZoomFactor, IdlePanFactor, zoomable));
			}

			return dictionary;
		}

		private static Dictionary<PaletteType, IZoomPan> CreatePaletteZoomPanDictionary(IZoomAvailabilityRules zoomAvailabilityRules)
		{
			var dictionary = new Dictionary<PaletteType, IZoomPan>();
			foreach (var paletteType in EnumUtils.GetAllValues<PaletteType>())
			{
				var zoomable = zoomAvailabilityRules.IsAvailable(paletteType);
				dictionary.Add(paletteType, new ZoomPan(IdleZoomFactor, IdlePanFactor, zoomable));
			}

			return dictionary;
		}

		public List<PaletteZoomSetup> ExtractPaletteZoomSetup()
		{
			var paletteZooms = new List<PaletteZoomSetup>();

			foreach (var paletteTypeCandidate in _paletteZoomPans.Keys)
			{
				var paletteZoomSetup = new PaletteZoomSetup();

				// The record stores the setup-side palette enum, so a type must be convertible for
				// the setup to round-trip.
				var paletteType = SetupEnumsConverter.Convert(paletteTypeCandidate);
				paletteZoomSetup.PaletteType = paletteType;
				paletteZoomSetup.Zoom = _paletteZoomPans[paletteTypeCandidate].ZoomFactor;
				paletteZoomSetup.Pan = _paletteZoomPans[paletteTypeCandidate].PanFactor.Value;

				paletteZooms.Add(paletteZoomSetup);
			}

			return paletteZooms;
		}

		public void ApplyPaletteZoomSetup(List<PaletteZoomSetup> newSetupPaletteZoomSetups)
		{
			// A null list is a no-op. An empty list also changes nothing, because All is true for
			// an empty sequence and every type is skipped.
			if (newSetupPaletteZoomSetups == null)
			{
				return;
			}

			foreach (var paletteTypeCandidate in _paletteZoomPans.Keys)
			{
				// A non-zoomable palette keeps its current factors even when the setup lists it.
				if (!_paletteZoomPans[paletteTypeCandidate].IsZoomable)
				{
					continue;
				}

				var paletteZoomType = SetupEnumsConverter.Convert(paletteTypeCandidate);
				if (newSetupPaletteZoomSetups.All(z => z.PaletteType != paletteZoomType))
				{
					continue;
				}

				// When several records share a type, the first one wins. For example, records
				// (zoom 2, pan 0.3) and (zoom 3, pan 0.6) for the same type apply zoom 2 and pan
				// 0.3.
				var paletteZoomSetup = newSetupPaletteZoomSetups.First(z => z.PaletteType == paletteZoomType);
				_paletteZoomPans[paletteTypeCandidate].SetZoomAndPanFactors(paletteZoomSetup.Zoom, paletteZoomSetup.Pan);
			}
		}
	}
}
