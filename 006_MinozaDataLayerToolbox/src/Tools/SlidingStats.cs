/*
 * Keeps the last windowSize values in a linked list, with running sums of the values and of their
 * squares, so mean and variance take constant time. Add appends and then evicts the oldest value,
 * keeping both sums equal to those of the values still held. Min and Max scan the whole list on
 * each call. An empty window reports zero for every figure.
 */
using System;
using System.Collections.Generic;

namespace Minoza.DataLayerToolbox.Tools
{
    public class SlidingStats
    {
        private LinkedList<double> _values;
        private int _windowSize;

        private double _sum = 0;
        private double _sum2 = 0;

        /// <summary>
        /// A window size of zero or less makes every Add evict the value it just added, so the
        /// window stays empty.
        /// </summary>
        public SlidingStats(int windowsSize)
        {
            _windowSize = windowsSize;
            _values = new LinkedList<double>();
            Reset();
        }

        public void Reset()
        {
            _sum = 0;
            _sum2 = 0;
            _values.Clear();
        }

        public int WindowSize()
        {
            return _windowSize;
        }

        public bool IsWindowFull()
        {
            return _values.Count == _windowSize;
        }

        public int Count()
        {
            return _values.Count;
        }

        public double Min()
        {
            if (_values.Count == 0)
            {
                return 0;
            }

            double min = double.MaxValue;
            foreach (var v in _values)
            {
                min = Math.Min(min, v);
            }

            return min;
        }

        public double Max()
        {
            if (_values.Count == 0)
            {
                return 0;
            }

            double max = double.MinValue;
            foreach (var v in _values)
            {
                max = Math.Max(max, v);
            }
            return max;
        }

        public double Mean()
        {
            return DoMean(_values.Count);
        }

        public double Variance()
        {
            return DoVariance(_values.Count);
        }

        public double StdDev()
        {
            return DoStdDev(_values.Count);
        }

        public double LastKnown()
        {
            return _values.Last?.Value ?? 0;
        }

        public void Add(double v)
        {
            _sum += v;
            _sum2 += v * v;

            _values.AddLast(v);

            // Evicting at most one value per Add is enough, because the list grows by one value at
            // a time.
            if (_values.Count > _windowSize)
            {
                var first = _values.First.Value;
                _sum -= first;
                _sum2 -= first * first;
                _values.RemoveFirst();
            }
        }

        private double DoMean(int n)
        {
            if (n == 0)
            {
                return 0.0;
            }

            return _sum / n;
        }

        /// <summary>
        /// Sample variance from the running sums, (n·Σx² − (Σx)²) / (n(n−1)). For 2, 4 and 6: Σx =
        /// 12 and Σx² = 56, so (168 − 144) / 6 = 4 and StdDev is 2. Fewer than two values give 0.
        /// </summary>
        private double DoVariance(int n)
        {
            if (n < 2)
            {
                return 0.0;
            }

            var t1 = (n * _sum2) - (_sum * _sum);
            var t2 = (n * (n - 1.0));

            return t1 / t2;
        }

        private double DoStdDev(int n)
        {
            if (n < 2)
            {
                return 0.0;
            }

            return Math.Sqrt(DoVariance(n));
        }
    }
}
