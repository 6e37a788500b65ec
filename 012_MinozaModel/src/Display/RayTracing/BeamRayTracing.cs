using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.BusinessCore.Data;

namespace Minoza.Model.Display.RayTracing;

/// <summary>
/// Represents all references traveled by one beam.
/// </summary>
public class BeamRayTracing : IBeamRayTracing
{
	/// <summary>
	/// Returns all simulated lines.
	/// </summary>
	public IReadOnlyList<IAScanLeg> Lines { get; }

	/// <summary>
	/// An approximation of the beam spread.
	/// </summary>
	public IValueProperty<IBeamSpread?> BeamSpread { get; }

	/// <summary>
	/// Both arguments are required; the lines list is kept as given.
	/// </summary>
	public BeamRayTracing(IReadOnlyList<IAScanLeg> lines, IValueProperty<IBeamSpread?> beamSpread)
	{
		lines.ThrowIfNull("lines");
		beamSpread.ThrowIfNull("beamSpread");
		Lines = lines;
		BeamSpread = beamSpread;
	}
}
