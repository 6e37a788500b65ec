/*
 * Converts one business ray-tracing leg into a model leg by passing its start and end volume
 * positions through a unit converter.
 */
using System;
using Minoza.BusinessCore.Data;
using Minoza.Model.Data;
using Minoza.Model.Tool.Converter;
using VolumePosition = Minoza.Model.Data.VolumePosition;

namespace Minoza.Model.Display.RayTracing;

/// <inheritdoc cref="IAScanLeg" />
internal class AScanLeg : IAScanLeg
{
	/// <inheritdoc />
	public VolumePosition Start { get; }

	/// <inheritdoc />
	public VolumePosition End { get; }

	internal AScanLeg(global::Minoza.BusinessCore.Data.IAScanLeg ascanLeg, VolumePositionUnitConverter volumePositionUnitConverter)
	{
		if (ascanLeg == null)
		{
			throw new ArgumentNullException("ascanLeg");
		}
		// The positions are converted once, here, so after a unit change a new leg has to be
		// built.
		Start = volumePositionUnitConverter.Convert(ascanLeg!.Start);
		End = volumePositionUnitConverter.Convert(ascanLeg!.End);
	}
}
