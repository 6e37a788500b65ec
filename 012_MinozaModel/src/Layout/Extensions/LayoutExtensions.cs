/*
 * Collects a layout's scans into lists typed by a shared base. A-scans and envelope scans are
 * returned as polylines, and formation and TFM end scans as cycle surfaces. C-scans, B-scans and
 * TFM scrolling scans are returned as history surfaces. Each public method fills a new list in the
 * order of its calls, so scans of the first type come first.
 */
using Minoza.Model.Layout.Scans;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.Model.Layout.Extensions
{
    internal static class LayoutExtensions
    {
        public static IEnumerable<IPolylineScan> GetCyclePolylineScans(this ILayout layout)
        {
            var polylines = new List<IPolylineScan>();

            AddVisibleScan<IAscan, IPolylineScan>(layout, polylines);
            AddVisibleScan<IEnvelopeScan, IPolylineScan>(layout, polylines);

            return polylines;
        }

        public static IEnumerable<ISurfaceScan> GetCycleSurfaceScans(this ILayout layout)
        {
            var polylines = new List<ISurfaceScan>();

            // Ultrasound formation
            AddVisibleScan<IFormationScan, ISurfaceScan>(layout, polylines);

            // TFM
            AddVisibleScan<ITotalFocusingMethodEndScan, ISurfaceScan>(layout, polylines);
            return polylines;
        }

        public static IEnumerable<ISurfaceScan> GetHistorySurfaceScans(this ILayout layout)
        {
            var polylines = new List<ISurfaceScan>();

            AddVisibleScan<ICScan, ISurfaceScan>(layout, polylines);
            AddVisibleScan<IBScan, ISurfaceScan>(layout, polylines);
            AddVisibleScan<ITotalFocusingMethodScrollingScan, ISurfaceScan>(layout, polylines);
            return polylines;
        }

        /// <summary>
        /// AddRange enumerates the cast sequence at once, so a scan that is not a TBase makes Cast
        /// throw InvalidCastException here rather than later in the caller.
        /// </summary>
        private static void AddVisibleScan<TScan, TBase>(
            ILayout layout,
            List<TBase> scans)
        {
            var visibleScans = GetVisibleScans<TScan, TBase>(layout);
            scans.AddRange(visibleScans);
        }

        private static IEnumerable<TBase> GetVisibleScans<TScan, TBase>(ILayout layout)
        {
            return layout.GetScansOfType<TScan>().Cast<TBase>();
        }
    }
}
