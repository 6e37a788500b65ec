/*
 * Copies one business leg spread into model form by applying a unit transformation matrix to its
 * centre, negative and positive segments and to its contour.
 */
using System.Collections.Generic;
using BaseUtil.Net.Extensions;
using FoundationCLI.Geometry3D;
using Minoza.BusinessCore.RayTracing;

namespace Minoza.Model.Display.RayTracing;

internal class LegSpread : ILegSpread
{
	public LineSegment CenterSpread { get; }

	public IContour? Contour { get; }

	public LineSegment NegativeSpread { get; }

	public LineSegment PositiveSpread { get; }

	public LegSpread(global::Minoza.BusinessCore.RayTracing.ILegSpread legSpread, TransformationMatrix uniTransformationMatrix)
	{
		// Both arguments are checked before any transform is applied.
		legSpread.ThrowIfNull("legSpread");
		uniTransformationMatrix.ThrowIfNull("uniTransformationMatrix");
		CenterSpread = Transform(legSpread.CenterSpread, uniTransformationMatrix);
		NegativeSpread = Transform(legSpread.NegativeSpread, uniTransformationMatrix);
		PositiveSpread = Transform(legSpread.PositiveSpread, uniTransformationMatrix);
		Contour = TransformContour(legSpread.Contour, uniTransformationMatrix);
	}

	private static LineSegment? Transform(ISegment? segment, TransformationMatrix unitTransformationMatrix)
	{
		// A null segment, or a transform result that is not a LineSegment, gives null.
		return (segment?.Transform(unitTransformationMatrix)) as LineSegment;
	}

	private static IContour? TransformContour(IContour? contour, TransformationMatrix unitTransformationMatrix)
	{
		// A null contour, or a null transform result, gives null before any sorting is tried.
		IContour contour2 = contour?.Transform(unitTransformationMatrix);
		if (contour2 == null)
		{
			return null;
		}
		IReadOnlyList<LineSegment> lineSegments = contour2!.LineSegments;
		// When the contour has segments, it is reordered clockwise, starting from the first point
		// of its first segment, so every contour begins at a known point. A contour with no
		// segments, or a null segment list, is returned unsorted.
		if (lineSegments != null && lineSegments!.Count > 0)
		{
			contour2 = contour2!.Sort(lineSegments![0]!.FirstPoint, WindingDirection.Clockwise);
		}
		return contour2;
	}
}
