using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Stats {
    /// <summary>
    /// Shifted Online Statistics quickly and stably computes <strong>descriptive statistics</strong> 
    /// for one data series or sample,
    /// internally using the <see href="http://en.wikipedia.org/wiki/Algorithms_for_calculating_variance#Shifted_data_algorithm" />.
    ///<para>
    /// Calculated from series
    /// mean, var, ...
    /// </para>
    /// </summary>
    public class ShiftedOnlineStatistics : IStatistics {
        #region class level variables
        /// <summary>
        /// True only until the first Add after a parameterless Reset; that first value then becomes
        /// the offset.
        /// </summary>
        private bool _autoAdjust;
        /// <summary>
        /// _sum and _sum2 hold sums of v - _offset, not of v; getters add the offset back wherever
        /// they need unshifted values.
        /// </summary>
        private double _offset;

        private ulong _n;
        private double _min;
        private double _max;
        private double _lastKnown;

        private double _sum;
        private double _sum2;
        #endregion class level variables

        #region constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public ShiftedOnlineStatistics() {
            Reset();
        }

        /// <summary>
        /// 构造函数, 偏移为 指定值
        /// </summary>
        /// <param name="offset"></param>
        public ShiftedOnlineStatistics(double offset) {
            // The given offset is kept; auto-adjust is off, so the first value does not replace
            // it.
            Reset(offset);
        }

        #endregion constructor

        #region BasicStatistics

        /// <summary>
        /// 重设
        /// </summary>
        public void Reset() {
            // Reset() leaves _offset as it is; with auto-adjust on, the next first value replaces
            // it before any getter but Sum() uses it, and Sum() multiplies it by a count of 0.
            _autoAdjust = true;
            _sum = 0.0;
            _sum2 = 0.0;

            _n = 0;
            _min = Double.MaxValue;
            _max = Double.MinValue;
            _lastKnown = Double.NaN;
        }

        /// <summary>
        /// 重设指标,并 修改偏移
        /// </summary>
        /// <param name="offset"></param>
        public void Reset(double offset) {
            // Order matters: Reset() turns auto-adjust back on, so it must run before the fixed
            // offset is set.
            Reset();
            _autoAdjust = false;
            _offset = offset;
        }

        /// <summary>
        /// 增加指标
        /// </summary>
        /// <param name="v"></param>
        public void Add(double v) {
            // The first value is taken as the offset, so its shifted value is 0 and later shifted
            // values stay near 0 when the data lies around it. This keeps _sum2 and _sum * _sum
            // small and reduces cancellation in the variance formula.
            if (_n == 0 && _autoAdjust) {
                _offset = v;
                _autoAdjust = false;
            }

            // Min, max and last value below use v itself; only the two sums use the shifted r.
            double r = v - _offset;
            _sum += r;
            _sum2 += r * r;
            _n++;

            _min = System.Math.Min(_min, v);
            _max = System.Math.Max(_max, v);
            _lastKnown = v;
        }
        /// <summary>
        /// 增加序列指标
        /// </summary>
        /// <param name="values"></param>
        public void Add(IEnumerable<double> values) {
            foreach (double value in values) {
                Add(value);
            }
        }

        /// <summary>
        /// Returns the smallest value added since last reset. Returns NaN if no values were added.
        /// </summary>
        public double Min() {
            return _n == 0 ? Double.NaN : _min; // smallest
        }

        /// <summary>
        /// Returns the largest value added since last reset. Returns NaN if no values were added.
        /// </summary>
        public double Max() {
            return _n == 0 ? Double.NaN : _max; // largest
        }

        /// <summary>
        /// Returns the last value added. Returns NaN if no values were added.
        /// </summary>
        public double LastKnown() {
            return _lastKnown; // last
        }

        /// <summary>
        /// Returns the number of values added since last reset.
        /// </summary>
        public int Count() {
            return (int)_n;
        }
        
        /// <summary>
        /// Returns the sum of the values added since last reset.
        /// </summary>
        public double Sum() {
            // Adds back the offset removed from every value. With offset 100 and values 101 and
            // 103, _sum = 1 + 3 = 4 and the result is 4 + 2 * 100 = 204.
            return _sum + _n * _offset;
        }

        #endregion BasicStatistics

        #region DescriptiveStatistics

        /// <summary>
        /// Returns the arithmetic <strong>Mean</strong>. Returns <c>NaN</c> if no values have been added.
        /// <para>
        /// Calculated using the following equation:
        /// <code>m = 1/n ( sum(x_i) ) </code>
        /// </para>
        /// </summary>
        public double Mean() {
            return _n == 0 ? Double.NaN : DoMean(_n);
        }

        /// <summary>
        /// <p>
        /// Returns the unbiased <strong>Variance</strong>. Returns <c>Double.NaN</c> if no values have been
        /// added or if the length = 1.
        /// </p>
        /// Computed with an efficient, stable one-pass algorithm on the shifted values:
        /// <code>
        /// Sample variance: var = (Sum(r_i^2) - Sum(r_i)^2 / n) / (n-1)
        /// </code>
        /// </summary>
        public double Variance() {
            return _n < 2 ? Double.NaN : DoVariance(_n);
        }

        /// <summary>
        /// <p>
        /// Returns the unbiased <strong>Standard Deviation (SD)</strong>. Returns <c>Double.NaN</c> if
        /// no values have been added or if the length = 1.
        /// </p>
        /// <p>
        /// The standard deviation is defined as the square root of the variance, <c>sd = sqrt(var(x))</c>,
        /// see <see cref="BaseUtil.Net.Stats.IStatistics.Variance" />.
        /// </p>
        /// </summary>
        public double StdDev() {
            return _n < 2 ? Double.NaN : DoStdDev(_n);
        }

        /// <summary>
        /// <p>
        /// Returns the unbiased <strong>Standard Error of the mean (SE)</strong>. Returns <c>Double.NaN</c> if
        /// no values have been added or if the length = 1.
        /// </p>
        /// <p>
        /// The standard error of the mean is defined as the standard deviation divided by the root 
        /// of the sample length, <c>se = sd(x)/sqrt(n)</c>, see <see cref="BaseUtil.Net.Stats.IStatistics.StdDev" />.
        /// </p>
        /// </summary>
        public double StandardErrorOfMean() {
            return _n < 2 ? Double.NaN : DoStandardErrorOfMean(_n);
        }

        /// <summary>
        /// Returns the unbiased <strong>Coefficient of Variation (CV, Relative Standard Deviation, %RSD)</strong>. 
        /// Returns <c>Double.NaN</c> if no values have been added or if the length = 1.
        /// </summary>
        public double CoefficientOfVariation() {
            return _n < 2 ? Double.NaN : DoCoefficientOfVariation(_n);
        }

        /// <summary>
        /// Returns the <strong>Root Mean Square</strong>.
        /// </summary>
        public double RootMeanSquare() {
            // The sum of v * v is rebuilt from the shifted sums: sum((r + offset)^2).
            return _n < 1 ? Double.NaN : System.Math.Sqrt((_sum2 + 2 * _offset * _sum + _n * _offset * _offset) / _n);
        }
        /// <summary>
        /// Returns the unbiased sample <strong>Covariance</strong> of the series and the given other series.
        /// </summary>
        /// <remarks>
        /// The covariance is defined as <c>cov(X,Y) = sum((x_i-mx)*(y_i-my))/(n-1)</c> with <c>mx</c> being the 
        /// mean of x[] and <c>my</c> being the mean of y[].
        /// </remarks>
        public double Covariance() {
            throw new NotSupportedException("Covariance needs a second series, which an online statistic over one series does not have.");
        }

        /// <summary>
        /// Returns the unbiased population <strong>Skewness</strong>, a measure of asymmetry.
        /// </summary>
        public double Skewness() {
            throw new NotSupportedException("This online statistic keeps only the sum and the sum of squares, which do not give the skewness; use WelfordOnlineStatistics.");
        }

        /// <summary>
        /// Returns the unbiased population <strong>Kurtosis</strong>, a measure for 'peakedness', 'tailedness' or outliers.
        /// </summary>
        public double Kurtosis() {
            throw new NotSupportedException("This online statistic keeps only the sum and the sum of squares, which do not give the kurtosis; use WelfordOnlineStatistics.");
        }

        /// <summary>
        /// Returns the <strong>Median</strong> of all values added.
        /// </summary>
        public double Median() {
            throw new NotSupportedException("An online statistic keeps no values, so it has no median.");
        }

        /// <summary>
        /// Returns the <strong>Mode</strong> of all values added.
        /// </summary>
        public double Mode() {
            throw new NotSupportedException("An online statistic keeps no values, so it has no mode.");
        }

        #endregion DescriptiveStatistics

        #region helper methods
        private double DoMean(ulong n) {
            // Mean of the shifted values plus the offset: 100 + 4 / 2 = 102 for the example above.
            return _offset + _sum / n;
        }
        // computed with an efficient, stable one-pass algorithm:
        private double DoVariance(ulong n) {
            // Shifting does not change the variance. For the example, _sum2 = 1 + 9 = 10, so (10 -
            // 16 / 2) / 1 = 2. The n < 2 guard in the callers keeps n - 1 from being 0.
            return (_sum2 - _sum * _sum / n) / (n - 1);
        }
        private double DoStdDev(ulong n) {
            return System.Math.Sqrt(DoVariance(n));
        }
        private double DoStandardErrorOfMean(ulong n) {
            return DoStdDev(_n) / System.Math.Sqrt(n);
        }
        private double DoCoefficientOfVariation(ulong n) {
            // Uses the unshifted mean, so the percentage refers to the data, not to the offset. A
            // mean of zero gives infinity or NaN.
            return 100 * DoStdDev(_n) / DoMean(_n);
        }
        #endregion helper methods
    }
}
