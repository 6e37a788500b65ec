/*
 * Builds GeoGebra command strings. The segment-list overload turns a chain of segments into points
 * and passes them to the point overload, and every overload formats coordinates through
 * GetFormattedCoordinates. Null or too-short input yields an empty string instead of an exception.
 */
using FoundationCLI.Geometry3D;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Utils
{
    /// <summary>
    /// This class transforms a few objects to strings formatted in a way that allows 
    /// copy and pasting directly to GeoGebra's console to offer much simpler visual 
    /// validation of generated lines, points, polygons, etc.
    /// </summary>
    internal static class GeoGebraFormatter
    {
        public static string GetFormattedPolygon(IReadOnlyList<LineSegment> segments)
        {
            // Three or more segments are needed, and they become that count plus one points.
            if (segments == null || segments.Count <= 2)
            {
                return string.Empty;
            }

            var lineSegment = segments[0];
            // Segments are treated as a chain: only the first segment's start is taken, then each
            // segment's end, so a closed chain repeats its starting point.
            var points = new List<Point> { lineSegment.FirstPoint };
            foreach (var segment in segments)
            {
                points.Add(segment.SecondPoint);
            }

            return GetFormattedPolygon(points);
        }

        public static string GetFormattedPolygon(IEnumerable<Point> points)
        {
            // Count() walks the sequence once here, and Select walks it again below.
            if (points == null || points.Count() <= 2)
            {
                return string.Empty;
            }

            return "Polygon(" + string.Join(",", points.Select(GetFormattedCoordinates)) + ");";
        }

        public static string GetFormattedSegment(LineSegment segment)
        {
            if (segment != null)
            {
                return GetFormattedSegment(segment.FirstPoint, segment.SecondPoint);
            }
            return string.Empty;
        }

        public static string GetFormattedSegment(Point start, Point end)
        {
            if (start != null && end != null)
            {
                return "Segment(" + GetFormattedCoordinates(start) + ", " +
                        GetFormattedCoordinates(end) + ")";
            }
            return string.Empty;
        }

        public static string GetFormattedCoordinates(Point point)
        {
            if (point != null)
            {
                // Four decimals per axis, formatted with the current culture, for example
                // (1.0000,2.5000,0.0000).
                return String.Format("({0:F4},{1:F4},{2:F4})", point.X, point.Y, point.Z);
            }
            return string.Empty;
        }
    }
}
