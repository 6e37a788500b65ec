/*
 * Builds a model beam spread from a business one by wrapping each leg spread in a LegSpread that
 * is transformed by the given unit matrix. The legs keep their business order.
 */
using System.Collections.Generic;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.RayTracing;

namespace Minoza.Model.Display.RayTracing;

internal class BeamSpread : List<ILegSpread>, IBeamSpread
{
	/// <summary>
	/// The spread is itself the list, so Spreads returns this instance rather than a separate
	/// collection.
	/// </summary>
	public IReadOnlyList<ILegSpread> Spreads => this;

	public BeamSpread(global::Minoza.BusinessCore.RayTracing.IBeamSpread businessSpread, TransformationMatrix unitTransformationMatrix)
	{
		CreateAndAddLegSpreads(businessSpread.Spreads, unitTransformationMatrix);
	}

	private void CreateAndAddLegSpreads(IEnumerable<global::Minoza.BusinessCore.RayTracing.ILegSpread> legSpreads, TransformationMatrix unitTransformationMatrix)
	{
		foreach (global::Minoza.BusinessCore.RayTracing.ILegSpread legSpread in legSpreads)
		{
			CreateAndAddLegSpread(legSpread, unitTransformationMatrix);
		}
	}

	private void CreateAndAddLegSpread(global::Minoza.BusinessCore.RayTracing.ILegSpread legSpread, TransformationMatrix unitTransformationMatrix)
	{
		LegSpread item = new LegSpread(legSpread, unitTransformationMatrix);
		Add(item);
	}
}
