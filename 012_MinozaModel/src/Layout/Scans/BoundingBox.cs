using System;
using FoundationCLI.Geometry3D;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using Minoza.Model.Data;

namespace Minoza.Model.Layout.Scans
{
	/// <summary>
	/// Represents the bounding box for amplitude cell surfaces
	/// </summary>
	internal class BoundingBox
	{
		/// <summary>
		/// Last quarter angle checked; the loop visits 0, 90, 180 and 270 degrees.
		/// </summary>
		private const int FourthQuarterRadialBoundary = 270;
		private const double TwoElementDivision = 2;

		/// <summary>
		/// Bounding box index min value
		/// </summary>
		public double BoundingBoxIndexMin { get => _boundingBoxIndexMin; set => _boundingBoxIndexMin = value; }
		/// <summary>
		/// Bounding box index max value
		/// </summary>
		public double BoundingBoxIndexMax { get => _boundingBoxIndexMax; set => _boundingBoxIndexMax = value; }
		/// <summary>
		/// Bounding box depth min value
		/// </summary>
		public double BoundingBoxDepthMin { get => _boundingBoxDepthMin; set => _boundingBoxDepthMin = value; }
		/// <summary>
		/// Bounding box depth max value
		/// </summary>
		public double BoundingBoxDepthMax { get => _boundingBoxDepthMax; set => _boundingBoxDepthMax = value; }
		/// <summary>
		/// Bounding box scan min value
		/// </summary>
		public double BoundingBoxScanMin { get => _boundingBoxScanMin; set => _boundingBoxScanMin = value; }
		/// <summary>
		/// Bounding box scan max value
		/// </summary>
		public double BoundingBoxScanMax { get => _boundingBoxScanMax; set => _boundingBoxScanMax = value; }
		/// <summary>
		/// Width of the bounding box (index dimension size)
		/// </summary>
		public double Width => BoundingBoxIndexMax - BoundingBoxIndexMin;
		/// <summary>
		/// Depth of the bounding box (depth dimension size)
		/// </summary>
		public double Depth => BoundingBoxDepthMax - BoundingBoxDepthMin;
		/// <summary>
		/// Scan length of the bounding box (scan dimension size)
		/// </summary>
		public double ScanLength => BoundingBoxScanMax - BoundingBoxScanMin;

		/// <summary>
		/// Mins start at MaxValue and maxes at MinValue so the first added value sets both; an
		/// empty box therefore has min greater than max and IsValid returns false.
		/// </summary>
		private double _boundingBoxIndexMin = double.MaxValue;
		private double _boundingBoxIndexMax = double.MinValue;
		private double _boundingBoxDepthMin = double.MaxValue;
		private double _boundingBoxDepthMax = double.MinValue;
		private double _boundingBoxScanMin = double.MaxValue;
		private double _boundingBoxScanMax = double.MinValue;

		/// <summary>
		/// Set the bounding box
		/// </summary>
		/// <param name="indexMin"></param>
		/// <param name="indexMax"></param>
		/// <param name="scanMin"></param>
		/// <param name="scanMax"></param>
		/// <param name="depthMin"></param>
		/// <param name="depthMax"></param>
		public void SetAll(double indexMin, double indexMax, double scanMin, double scanMax, double depthMin, double depthMax)
		{
			BoundingBoxIndexMin = indexMin;
			BoundingBoxIndexMax = indexMax;
			BoundingBoxDepthMin = depthMin;
			BoundingBoxDepthMax = depthMax;
			BoundingBoxScanMin = scanMin;
			BoundingBoxScanMax = scanMax;
		}

		/// <summary>
		/// Method that computes the bounding box for an arc segment
		/// </summary>
		/// <param name="arcSegment">The arc segment for which to compute the bounding box</param>
		private void AddArcSegment(ArcSegment arcSegment)
		{
			double firstAngleDegrees = arcSegment.FirstAngle.Degrees;
			double lastAngleDegrees = arcSegment.LastAngle.Degrees;
			// An arc's extreme coordinates can lie at a quarter-turn angle inside its span rather
			// than at its end points, so each of the four quarter angles is tested against the arc
			// limits. Example: an arc from 45 to 135 degrees only adds the point at 90.
			for (int totalCompletedQuarterOfRotations = 0; totalCompletedQuarterOfRotations <= FourthQuarterRadialBoundary; totalCompletedQuarterOfRotations += 90)
			{
				// If the considered angle is between the arc segment's angle limits, compute the point and add it to the bounding box
				if (Comparison.IsSmallerThan(totalCompletedQuarterOfRotations, firstAngleDegrees) || Comparison.IsGreaterThan(totalCompletedQuarterOfRotations, lastAngleDegrees))
					continue;

				double angleRadians = AngleConversion.ConvertDegreesToRadians(totalCompletedQuarterOfRotations);

				// The quarter point is found by rotating the radial orientation about the plane
				// normal, then scaling by the radius from the centroid.
				Vector vector = arcSegment.RadialOrientation.RotateVectorAroundArbitraryAxis(angleRadians, arcSegment.PlaneNormal);
				Point point = arcSegment.Centroid + arcSegment.Radius * vector;
				AddPoint(point);
			}
		}

		/// <summary>
		/// Adds the given point coordinate to the bounding box if it if not already present
		/// </summary>
		/// <param name="point">Point whose coordinates are to be considered</param>
		public void AddPoint(Point point)
		{
			// X maps to scan, Y to index and Z to depth.
			AddPoint(point.X, point.Y, point.Z);
		}


		/// <summary>
		/// Adds the given point coordinates as a single point to the bounding box if it was not already considered as a minimum or maximum
		/// </summary>
		/// <param name="scan">Scan coordinate to consider</param>
		/// <param name="index">Index coordinate to consider</param>
		/// <param name="depth">Depth coordinate to consider</param>
		public void AddPoint(double scan, double index, double depth)
		{
			AddIndexMin(index);
			AddIndexMax(index);
			AddDepthMin(depth);
			AddDepthMax(depth);
			AddScanMin(scan);
			AddScanMax(scan);
		}

		/// <summary>
		/// Adds an arithmetical box with boundary values given by the parameter to the bounding box if it is not already part of it
		/// </summary>
		/// <param name="box">Box to consider</param>
		public void AddBox(BoundingBox box)
		{
			AddIndexMin(box.BoundingBoxIndexMin);
			AddIndexMax(box.BoundingBoxIndexMax);
			AddDepthMin(box.BoundingBoxDepthMin);
			AddDepthMax(box.BoundingBoxDepthMax);
			AddScanMin(box.BoundingBoxScanMin);
			AddScanMax(box.BoundingBoxScanMax);
		}

        /// <summary>
        /// Adds the given value to the bounding box if it is smaller than the current assumed index minimum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddIndexMin(double value)
        {
            BoundingBoxIndexMin = Math.Min(BoundingBoxIndexMin, value);
        }

        /// <summary>
        /// Adds the given value to the bounding box if it is greater than the current assumed index maximum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddIndexMax(double value)
        {
            BoundingBoxIndexMax = Math.Max(BoundingBoxIndexMax, value);
        }

        /// <summary>
        /// Adds the given value to the bounding box if it is smaller than the current assumed depth minimum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddDepthMin(double value)
        {
            BoundingBoxDepthMin = Math.Min(BoundingBoxDepthMin, value);
        }

        /// <summary>
        /// Adds the given value to the bounding box if it is greater than the current assumed depth maximum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddDepthMax(double value)
        {
            BoundingBoxDepthMax = Math.Max(BoundingBoxDepthMax, value);
        }

        /// <summary>
        /// Adds the given value to the bounding box if it is smaller than the current assumed scan minimum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddScanMin(double value)
        {
            BoundingBoxScanMin = Math.Min(BoundingBoxScanMin, value);
        }

        /// <summary>
        /// Adds the given value to the bounding box if it is greater than the current assumed scan maximum
        /// </summary>
        /// <param name="value">Value to consider</param>
        public void AddScanMax(double value)
        {
            BoundingBoxScanMax = Math.Max(BoundingBoxScanMax, value);
        }

		/// <summary>
		/// Checks that every minimum is not greater than its maximum
		/// </summary>
		/// <returns>True if the bounding box is valid</returns>
		public bool IsValid()
		{
			return BoundingBoxIndexMin <= BoundingBoxIndexMax
				&& BoundingBoxDepthMin <= BoundingBoxDepthMax
				&& BoundingBoxScanMin <= BoundingBoxScanMax;
		}


		/// <summary>
		/// Creates a bounding box from the set of given segments
		/// </summary>
		/// <param name="segments">Segments to consider</param>
		/// <returns>Bounding box containing the given segments</returns>
		public static BoundingBox FromSegments(IEnumerable<ISegment> segments)
		{
			BoundingBox boundingBox = new BoundingBox();
			boundingBox.AddSegments(segments);
			return boundingBox;
		}

		/// <summary>
		/// The empty box, which leaves any box it is united with unchanged.
		/// </summary>
		public static BoundingBox CreateUnityBoundingBox()
		{
			return new BoundingBox();
		}

		/// <summary>
		/// Creates a bounding box from the segments of the given contour
		/// </summary>
		public static BoundingBox FromContour(IContour contour)
		{
			BoundingBox boundingBox = new BoundingBox();
			boundingBox.AddContour(contour);
			return boundingBox;
		}

		/// <summary>
		/// Returns a new box containing this box and the given one; neither is changed.
		/// </summary>
		public BoundingBox Union(BoundingBox box)
		{
			BoundingBox union = new BoundingBox();
			union.AddBox(this);
			union.AddBox(box);
			return union;
		}

		/// <summary>
		/// Adds a contour to the bounding box if it does not alerady contain it
		/// </summary>
		/// <param name="contour">Contour to consider</param>
		public void AddContour(IContour contour)
		{
			AddSegments(contour.Segments);
		}

		/// <summary>
		/// Add a sequence of arbitrary segments to the bounding box if the bounding box does not already contain them
		/// </summary>
		/// <param name="segments">Segments sequence to consider</param>
		public void AddSegments(IEnumerable<ISegment> segments)
		{
			foreach (ISegment segment in segments)
			{
				// Both end points are always added; the arc pass only adds interior quarter points
				// that the end points would miss.
				AddPoint(segment.FirstPoint);
				if (segment is ArcSegment arcSegment)
					AddArcSegment(arcSegment);
				AddPoint(segment.SecondPoint);
			}
		}

		/// <summary>
		/// Applies the adjustment ratio so that the depth dimension is proportional to the index dimension by extending the rectangle in the depth direction in doing so
		/// </summary>
		/// <param name="perspective">Perspective that is being used</param>
		/// <param name="horizontalPixelQuantity">Horizontal 2D plot pixel quantity</param>
		/// <param name="verticalPixelQuantity">Vertical 2D plot pixel quantity</param>
		public void ApplyAdjustmentRatio(Perspective perspective, double horizontalPixelQuantity, double verticalPixelQuantity)
		{
			switch(perspective)
			{
				case Perspective.Top:
					// Axial and volumetric views show index against scan.
					ApplyAdjustmentRatio(horizontalPixelQuantity, verticalPixelQuantity, Width, ScanLength, ref _boundingBoxIndexMin, ref _boundingBoxIndexMax, ref _boundingBoxScanMin, ref _boundingBoxScanMax);
					break;
				case Perspective.TopAxisReversed:
					ApplyAdjustmentRatio(horizontalPixelQuantity, verticalPixelQuantity, Width, ScanLength, ref _boundingBoxIndexMin, ref _boundingBoxIndexMax, ref _boundingBoxScanMin, ref _boundingBoxScanMax);
					break;
				case Perspective.End:
					ApplyAdjustmentRatio(horizontalPixelQuantity, verticalPixelQuantity, Width, Depth, ref _boundingBoxIndexMin, ref _boundingBoxIndexMax, ref _boundingBoxDepthMin, ref _boundingBoxDepthMax);
					break;
				// The zonal view keeps the box unchanged.
				case Perspective.ThreeDimensional:
					break;
				case Perspective.Side:
					ApplyAdjustmentRatio(horizontalPixelQuantity, verticalPixelQuantity, ScanLength, Depth, ref _boundingBoxScanMin, ref _boundingBoxScanMax, ref _boundingBoxDepthMin, ref _boundingBoxDepthMax);
					break;
			}
		}

		/// <summary>
		/// Offsets the current box coordinates by the given <see cref="VolumePosition"/>
		/// </summary>
		/// <param name="volumePosition">Position whose offsets are to be considered</param>
		public void Offset(VolumePosition volumePosition)
		{
			OffsetIndex(volumePosition.Index);
			OffsetScan(volumePosition.Scan);
			OffsetDepth(volumePosition.Depth);
		}

		private void OffsetIndex(double indexOffset)
		{
			_boundingBoxIndexMin += indexOffset;
			_boundingBoxIndexMax += indexOffset;
		}

		private void OffsetDepth(double depthOffset)
		{
			_boundingBoxDepthMin += depthOffset;
			_boundingBoxDepthMax += depthOffset;
		}

		private void OffsetScan(double scanOffset)
		{
			_boundingBoxScanMin += scanOffset;
			_boundingBoxScanMax += scanOffset;
		}

		/// <summary>
		/// Widens the shorter side so both axes use the same units per pixel, keeping the box
		/// centred. Example: size 100 over 200 pixels (0.5) and size 50 over 200 pixels (0.25): the
		/// ratio is 0.5, so the vertical side grows to 100 with a 25 margin at each end.
		/// </summary>
		private static void ApplyAdjustmentRatio(double horizontalPixelQuantity, double verticalPixelQuantity, double horizontalSize, double verticalSize, ref double horizontalMinimum, ref double horizontalMaximum, ref double verticalMinimum, ref double verticalMaximum)
		{
			double ratioBasedOnHorizontalSize = horizontalSize / horizontalPixelQuantity;
			double ratioBasedOnVerticalSize = verticalSize / verticalPixelQuantity;

			double sizeRatio = Math.Max(ratioBasedOnHorizontalSize, ratioBasedOnVerticalSize);

			// A zero size leaves its axis untouched rather than dividing by zero.
			if (ratioBasedOnHorizontalSize != 0)
			{
				double idealSize = sizeRatio / ratioBasedOnHorizontalSize;
				double margin = (horizontalSize * idealSize - horizontalSize) / TwoElementDivision;

				horizontalMinimum -= margin;
				horizontalMaximum += margin;
			}

			if (ratioBasedOnVerticalSize != 0)
			{
				double idealSize = sizeRatio / ratioBasedOnVerticalSize;
				double margin = (verticalSize * idealSize - verticalSize) / TwoElementDivision;

				verticalMinimum -= margin;
				verticalMaximum += margin;
			}
		}
		/// <summary>
		/// Adds a margin to the bounding box measures
		/// </summary>
		/// <param name="marginPercentage">Margin percentage to add</param>
		public BoundingBox AddMargin(double marginPercentage)
		{
			// Zero or negative percentages leave the box unchanged.
			if (marginPercentage <= 0)
				return this;

			// Each axis grows by the percentage of its own size on both sides. Example: width 200
			// at 10 percent adds 20 at each end, giving 240.
			double marginRatio = marginPercentage / 100;
			double widthMargin = Width * marginRatio;
			double depthMargin = Depth * marginRatio;
			double scanMargin = ScanLength * marginRatio;
			BoundingBoxIndexMin -= widthMargin;
			BoundingBoxIndexMax += widthMargin;
			BoundingBoxDepthMin -= depthMargin;
			BoundingBoxDepthMax += depthMargin;
			BoundingBoxScanMin -= scanMargin;
			BoundingBoxScanMax += scanMargin;
			return this;
		}

		/// <summary>
		/// Apply the conversion factor from the UI to the sizing coordinates
		/// </summary>
		public void ApplyConversionFactor(double conversionFactor)
		{
			BoundingBoxIndexMin *= conversionFactor;
			BoundingBoxIndexMax *= conversionFactor;
			BoundingBoxDepthMin *= conversionFactor;
			BoundingBoxDepthMax *= conversionFactor;
			BoundingBoxScanMin *= conversionFactor;
			BoundingBoxScanMax *= conversionFactor;
		}
	}
}
