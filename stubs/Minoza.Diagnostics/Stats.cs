// Stand-in for the maker's diagnostics library (Minoza.Diagnostics): the running statistics of a
// value and the statistics tabs (a titled table of rows) that a source hands to the diagnostics
// service.
using System;
using System.Globalization;

namespace Minoza.Diagnostics
{
    /// <summary>
    /// Last, mean, maximum, minimum, standard deviation, sum and count of the values added since
    /// the last Reset.
    /// </summary>
    public class ValueStats
    {
        private int _count;
        private double _sum;
        private double _sumOfSquares;
        private double _min;
        private double _max;
        private double _last;

        public ValueStats(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public void Add(double value)
        {
            if (_count == 0 || value < _min)
                _min = value;
            if (_count == 0 || value > _max)
                _max = value;
            _last = value;
            _sum += value;
            _sumOfSquares += value * value;
            _count++;
        }

        public void Reset()
        {
            _count = 0;
            _sum = 0;
            _sumOfSquares = 0;
            _min = 0;
            _max = 0;
            _last = 0;
        }

        /// <summary>
        /// The statistics now; all zero when no value was added.
        /// </summary>
        public Value Get()
        {
            var mean = _count == 0 ? 0 : _sum / _count;
            var variance = _count == 0 ? 0 : Math.Max(0, _sumOfSquares / _count - mean * mean);
            return new Value
            {
                LastKnown = _last,
                Mean = mean,
                Max = _max,
                Min = _min,
                StdDev = Math.Sqrt(variance),
                Sum = _sum,
                Count = _count
            };
        }

        public struct Value
        {
            public double LastKnown;
            public double Mean;
            public double Max;
            public double Min;
            public double StdDev;
            public double Sum;
            public int Count;

            /// <summary>
            /// Twelve cells in the column order of the statistics tabs (last known, mean, max,
            /// min, standard deviation, total, count, then the five sliding-window columns, left
            /// empty since these statistics keep no window).
            /// </summary>
            public string[] GetStrings(string format)
            {
                var culture = CultureInfo.CurrentCulture;
                return new[]
                {
                    LastKnown.ToString(format, culture), Mean.ToString("N2", culture), Max.ToString(format, culture), Min.ToString(format, culture),
                    StdDev.ToString("N2", culture), Sum.ToString(format, culture), Count.ToString(culture),
                    string.Empty, string.Empty, string.Empty, string.Empty, string.Empty
                };
            }
        }
    }
}

namespace Minoza.Diagnostics.Model
{
    /// <summary>
    /// The layout of a statistics tab: its column titles and row titles.
    /// </summary>
    public class StatsDescriptor
    {
        public StatsDescriptor(string tabName, string[] columns, string[] rows)
        {
            TabName = tabName;
            Columns = columns;
            Rows = rows;
        }

        public string TabName { get; }
        public string[] Columns { get; }
        public string[] Rows { get; }
    }

    public class StatsDataRow
    {
        public StatsDataRow(string title, string[] values)
        {
            Title = title;
            Values = values;
        }

        public string Title { get; }
        public string[] Values { get; }
    }

    /// <summary>
    /// One refresh of a statistics tab.
    /// </summary>
    public class StatsData
    {
        public StatsData(string tabName, StatsDataRow[] rows)
        {
            TabName = tabName;
            Rows = rows;
        }

        public string TabName { get; }
        public StatsDataRow[] Rows { get; }
    }
}

namespace Minoza.Diagnostics.Services
{
    using Minoza.Diagnostics.Model;

    /// <summary>
    /// A statistics tab: the diagnostics service reads its descriptor once, then asks for an
    /// update every DataUpdateInterval milliseconds (null when there is nothing to show).
    /// </summary>
    public abstract class StatsSource
    {
        public abstract string TabName { get; }

        protected abstract int DataUpdateInterval { get; }

        public abstract void Reset();

        protected abstract StatsDescriptor CreateDescriptor();

        protected abstract StatsData GetStatsDataUpdate();
    }
}
