using System;
using System.Collections.Generic;

namespace BaseUtil.Net.Stats {
    /// <summary>
    /// 快速在线统计
    /// 通过增量更新的方式更新统计指标
    /// </summary>
    public class FastOnlineStatistics : IStatistics {
        #region class level variables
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
        public FastOnlineStatistics() {
            // Reset sets the sentinels, so a new instance and a reset one behave the same.
            Reset();
        }

        #endregion constructor

        #region BasicStatistics

        /// <summary>
        /// 重设
        /// </summary>
        public void Reset() {
            _sum = 0.0;
            _sum2 = 0.0;

            _n = 0;
            // Sentinels: the first Add always replaces them. Min() and Max() return NaN while the
            // count is 0, so the sentinels never leak out.
            _min = Double.MaxValue;
            _max = Double.MinValue;
            // Stays NaN until the first Add, which is how LastKnown() reports an empty series
            // without checking the count.
            _lastKnown = Double.NaN;
        }

        /// <summary>
        /// 增加指标
        /// </summary>
        /// <param name="v"></param>
        public void Add(double v) {
            // Only the running sums are kept, so each Add is constant time and memory does not
            // grow with the series.
            _sum += v;
            _sum2 += v * v;
            _n++;

            // Math.Min and Math.Max return NaN if either argument is NaN, so one NaN value keeps
            // Min() and Max() at NaN until Reset.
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
            return _sum;
        }

        /// <summary>
        /// Returns the sum of the squared values added since last reset.
        /// </summary>
        public double SumSquare() {
            return _sum2;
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
            // The guard avoids 0 / 0. With values 2 and 4 the mean is 6 / 2 = 3.
            return _n == 0 ? Double.NaN : DoMean(_n);
        }

        /// <summary>
        /// <p>
        /// Returns the unbiased <strong>Variance</strong>. Returns <c>Double.NaN</c> if no values have been
        /// added or if the length = 1.
        /// </p>
        /// Computed with an efficient one-pass algorithm:
        /// <code>
        /// Sample variance: var = (n*Sum(x_i^2) - Sum(x_i)^2) / (n*(n-1))
        /// </code>
        /// </summary>
        public double Variance() {
            // Two values are needed because the denominator n * (n - 1) is zero for n = 1.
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
        /// Returns the <strong>Root Mean Square</strong>. Returns <c>Double.NaN</c> if no values have been added.
        /// </summary>
        public double RootMeanSquare() {
            return _n < 1 ? Double.NaN : DoRootMeanSquare(_n);
        }

        /// <summary>
        /// Returns the unbiased <strong>Coefficient of Variation (CV, Relative Standard Deviation, %RSD)</strong>. 
        /// Returns <c>Double.NaN</c> if no values have been added or if the length = 1.
        /// </summary>
        public double CoefficientOfVariation() {
            return _n < 2 ? Double.NaN : DoCoefficientOfVariation(_n);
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
            return _sum / n;
        }
        private double DoVariance(ulong n) {
            // Example for values 2 and 4: n = 2, _sum = 6, _sum2 = 20, so num = 2 * 20 - 36 = 4,
            // denom = 2 and the variance is 2. The numerator is the difference of two terms that
            // grow with the square of the values, so digits cancel when the mean is large compared
            // with the spread; ShiftedOnlineStatistics subtracts an offset first for that case.
            double num = n * _sum2 - _sum * _sum;
            double denom = n * (n - 1);
            return num / denom;
        }
        private double DoStdDev(ulong n) {
            return System.Math.Sqrt(DoVariance(n));
        }
        private double DoStandardErrorOfMean(ulong n) {
            // For 2 and 4: sqrt(2) / sqrt(2) = 1.
            return DoStdDev(_n) / System.Math.Sqrt(n);
        }
        private double DoRootMeanSquare(ulong n) {
            // Uses the raw sum of squares, not the variance, so it is defined for a single value.
            // For 2 and 4 it is sqrt(20 / 2), about 3.16.
            return System.Math.Sqrt(_sum2 / n);
        }
        private double DoCoefficientOfVariation(ulong n) {
            // Result is in percent: for 2 and 4 it is 100 * 1.414 / 3, about 47.1. A mean of zero
            // divides by zero and gives infinity or NaN.
            return 100.0 * DoStdDev(_n) / DoMean(_n);
        }
        #endregion helper methods
    }
}
