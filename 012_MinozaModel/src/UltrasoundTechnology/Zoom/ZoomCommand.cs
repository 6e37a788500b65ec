using System;
using System.Collections.Generic;
using BaseUtil.Net.Extensions;

namespace Minoza.Model.UltrasoundTechnology.Zoom
{
	/// <summary>
	/// Each call resolves the target through IZoomPanProvider.Get, so the same linker,
	/// shared-instance and group rules apply.
	/// </summary>
	internal sealed class ZoomCommand : IZoomCommand
	{
		private readonly IZoomPanProvider _zoomPanProvider;

		/// <summary>
		/// Creates a new instance of the <see cref="ZoomCommand"/> class.
		/// </summary>
		public ZoomCommand(IZoomPanProvider zoomPanProvider)
		{
			zoomPanProvider.ThrowIfNull(nameof(zoomPanProvider));
			_zoomPanProvider = zoomPanProvider;
		}

		/// <summary>
		/// Sets the zoom factor for the specified zoomable element identifier.
		/// </summary>
		public void SetZoom(ZoomPanIdentifier identifier, double factor)
		{
			_zoomPanProvider.Get(identifier).SetZoomFactor(factor);
		}

		/// <summary>
		/// Sets the pan factor for the specified zoomable element identifier.
		/// </summary>
		public void SetPan(ZoomPanIdentifier identifier, double factor)
		{
			_zoomPanProvider.Get(identifier).SetPanFactor(factor);
		}

		/// <summary>
		/// Sets both zoom and pan factor for the specified zoomable element identifier.
		/// </summary>
		public void SetZoomAndPan(ZoomPanIdentifier identifier, double zoomFactor, double panFactor)
		{
			// An identifier for an unknown group is ignored here. No zoomability check is made
			// before setting.
			_zoomPanProvider.Get(identifier)?.SetZoomAndPanFactors(zoomFactor, panFactor);
		}

		/// <summary>
		/// Resets the zoom and the pan factors for the specified zoomable element identifier.
		/// </summary>
		public void ResetZoomAndPan(ZoomPanIdentifier identifier)
		{
			var zoomPan = _zoomPanProvider.Get(identifier);
			// Unknown groups and non-zoomable instances are left unchanged.
			if (zoomPan == null || !zoomPan.IsZoomable)
			{
				return;
			}

			zoomPan.Reset();
		}

		/// <summary>
		/// Sets both zoom and pan factor for the specified zoomable element identifier.
		/// </summary>
		public void SetZoomAndPan(ZoomPanCommandArguments arguments)
		{
			SetZoomAndPan(arguments.Identifier, arguments.ZoomFactor, arguments.PanFactor);
		}

		/// <summary>
		/// Sets both zoom and pan factor for a collection of specified zoomable element identifiers.
		/// </summary>
		public void SetMultipleZoomAndPan(IEnumerable<ZoomPanCommandArguments> argumentsCollection)
		{
			// A null collection throws, and an empty one does nothing.
			if (argumentsCollection == null)
			{
				throw new ArgumentNullException(nameof(argumentsCollection));
			}

			foreach (var arguments in argumentsCollection)
			{
				SetZoomAndPan(arguments);
			}
		}

		/// <summary>
		/// Resets the zoom and the pan factors for a collection of specified zoomable element identifiers.
		/// </summary>
		public void ResetMultipleZoomAndPan(IEnumerable<ZoomPanIdentifier> identifiers)
		{
			if (identifiers == null)
			{
				throw new ArgumentNullException(nameof(identifiers));
			}

			foreach (var identifier in identifiers)
			{
				ResetZoomAndPan(identifier);
			}
		}

		/// <summary>
		/// Resets the zoom and the pan factors for all zoomable elements.
		/// </summary>
		public void ResetAllZoomAndPan()
		{
			// The shared Scan instance can appear twice in this list (Scan and VolumetricScan),
			// so it may be reset twice.
			foreach (var zoomPan in _zoomPanProvider.GetAll())
			{
				if (zoomPan.IsZoomable)
				{
					zoomPan.Reset();
				}
			}
		}

		/// <summary>
		/// Resets the zoom and the pan factors for all data zoomable elements.
		/// </summary>
		public void ResetAllDataZoomAndPan()
		{
			foreach (var zoomPan in _zoomPanProvider.GetAllDataZoomPan())
			{
				if (zoomPan.IsZoomable)
				{
					zoomPan.Reset();
				}
			}
		}

		/// <summary>
		/// Resets the zoom and the pan factors for all palette zoomable elements.
		/// </summary>
		public void ResetAllPaletteZoomAndPan()
		{
			foreach (var zoomPan in _zoomPanProvider.GetAllPaletteZoomPan())
			{
				if (zoomPan.IsZoomable)
				{
					zoomPan.Reset();
				}
			}
		}
	}
}
