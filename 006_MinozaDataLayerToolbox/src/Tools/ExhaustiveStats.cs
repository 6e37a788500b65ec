/*
 * Accumulates one named series of doubles in two views at once: all-time statistics since the last
 * Reset, and statistics over the most recent window of values. Add and Reset drive both views
 * together, so they describe the same stream. Get copies a snapshot of both into a Value, whose
 * GetStrings renders twelve columns matching the StringsDetails labels. GetSimpleStatsValue gives
 * only the all-time part, in the shape SimpleStats uses, so both kinds of stats can be shown side
 * by side.
 */
using BaseUtil.Net.Stats;

namespace Minoza.DataLayerToolbox.Tools
{
    public class ExhaustiveStats
    {
        private string _name;
        private IStatistics _global;
        private SlidingStats _sliding;

        /// <summary>
        /// windowsSize is passed straight to SlidingStats and bounds how many recent values the
        /// window figures cover.
        /// </summary>
        public ExhaustiveStats(string name, int windowsSize)
        {
            _name = name;
            _global = new FastOnlineStatistics();
            _sliding = new SlidingStats(windowsSize);
        }

        public string Name => _name;

        public void Add(double v)
        {
            _global.Add(v);
            _sliding.Add(v);
        }

        /// <summary>
        /// Based on the all-time count only. The window cannot hold values while that count is
        /// zero, because both views are fed and reset together.
        /// </summary>
        public bool IsEmpty => _global.Count() == 0;

        public void Reset()
        {
            _global.Reset();
            _sliding.Reset();
        }

        /// <summary>
        /// Before any Add, the window fields come back as zero, because SlidingStats reports 0 when
        /// empty; WindowSize still gives the configured size.
        /// </summary>
        public Value Get()
        {
            return new Value
            {
                GlobalLastKnown = _global.LastKnown(),
                GlobalMean = _global.Mean(),
                GlobalMax = _global.Max(),
                GlobalMin = _global.Min(),
                GlobalStdDev = _global.StdDev(),
                GlobalSum = _global.Sum(),
                GlobalCount = _global.Count(),
                WindowMean = _sliding.Mean(),
                WindowMax = _sliding.Max(),
                WindowMin = _sliding.Min(),
                WindowStdDev = _sliding.StdDev(),
                WindowSize = _sliding.WindowSize()
            };
        }

        public SimpleStats.Value GetSimpleStatsValue()
        {
            return new SimpleStats.Value
            {
                GlobalLastKnown = _global.LastKnown(),
                GlobalMean = _global.Mean(),
                GlobalMax = _global.Max(),
                GlobalMin = _global.Min(),
                GlobalStdDev = _global.StdDev(),
                GlobalSum = _global.Sum(),
                GlobalCount = _global.Count(),
            };
        }

        public struct Value
        {
            public static readonly string[] StringsDetails = new[] { "lastknown", "mean", "max", "min", "stdev", "total", "count", "mean (win)", "max (win)", "min (win)", "stdev (win)", "win sz" };
            /// <summary>
            /// Twelve blanks, one per column, for filling a row that has no data.
            /// </summary>
            public static readonly string[] EmptyStrings = new[] { "", "", "", "", "", "", "", "", "", "", "", "" };

            public double GlobalLastKnown;
            public double GlobalMean;
            public double GlobalMax;
            public double GlobalMin;
            public double GlobalStdDev;
            public double GlobalSum;
            public int GlobalCount;
            public double WindowMean;
            public double WindowMax;
            public double WindowMin;
            public double WindowStdDev;
            public int WindowSize;

            /// <summary>
            /// format applies to last known, max, min and total. Mean and standard deviation always
            /// use N2, and the two counts are plain integers. The column order matches
            /// StringsDetails.
            /// </summary>
            public string[] GetStrings(string format = "N2")
            {
                return new[]
                {
                    GlobalLastKnown.ToString(format), GlobalMean.ToString("N2"), GlobalMax.ToString(format), GlobalMin.ToString(format), GlobalStdDev.ToString("N2"), GlobalSum.ToString(format), GlobalCount.ToString(),
                    WindowMean.ToString("N2"), WindowMax.ToString(format), WindowMin.ToString(format), WindowStdDev.ToString("N2"), WindowSize.ToString()
                };
            }
        }
    }
}
