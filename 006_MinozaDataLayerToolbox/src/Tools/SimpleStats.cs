/*
 * Keeps all-time statistics for one named series of doubles, with no sliding window. Get snapshots
 * the figures into a Value whose rows use the same twelve columns as ExhaustiveStats.Value, so
 * both can appear in one table.
 */
using BaseUtil.Net.Stats;

namespace Minoza.DataLayerToolbox.Tools
{
    public class SimpleStats
    {
        private string _name;
        private IStatistics _global;

        public SimpleStats(string name)
        {
            _name = name;
            _global = new FastOnlineStatistics();
        }

        public string Name => _name;

        public void Add(double v)
        {
            _global.Add(v);
        }

        /// <summary>
        /// True until the first Add, and true again after each Reset.
        /// </summary>
        public bool IsEmpty => _global.Count() == 0;

        public void Reset()
        {
            _global.Reset();
        }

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
                GlobalCount = _global.Count()
            };
        }

        public struct Value
        {
            /// <summary>
            /// The window labels are kept so this header lines up with ExhaustiveStats rows, even
            /// though this type has no window.
            /// </summary>
            public static readonly string[] StringsDetails = new[] { "lastknown", "mean", "max", "min", "stdev", "total", "count", "mean (win)", "max (win)", "min (win)", "stdev (win)", "win sz" };
            public static readonly string[] EmptyStrings = new[] { "", "", "", "", "", "", "", "", "", "", "", "" };

            public double GlobalLastKnown;
            public double GlobalMean;
            public double GlobalMax;
            public double GlobalMin;
            public double GlobalStdDev;
            public double GlobalSum;
            public int GlobalCount;

            /// <summary>
            /// Returns twelve entries: the seven all-time figures, then a dash for each of the five
            /// window columns. Mean and standard deviation ignore format and always use N2.
            /// </summary>
            public string[] GetStrings(string format = "N2")
            {
                return new[]
                {
                    GlobalLastKnown.ToString(format), GlobalMean.ToString("N2"), GlobalMax.ToString(format), GlobalMin.ToString(format), GlobalStdDev.ToString("N2"), GlobalSum.ToString(format), GlobalCount.ToString(), "-", "-", "-", "-", "-"
                };
            }
        }
    }
}
