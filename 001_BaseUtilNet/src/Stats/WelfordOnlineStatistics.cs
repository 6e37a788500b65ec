using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace BaseUtil.Net.Stats {
    /// <summary>
    /// Welford's Method's Online Statistics quickly and stably computes 
    /// <strong>descriptive statistics</strong> for one data series or sample,
    /// using Knuth's forms of <see href="http://en.wikipedia.org/wiki/Algorithms_for_calculating_variance#Higher-order_statistics" />.
    /// <para>
    /// Calculated from series
    /// mean, var, skewness, kurtosis...
    /// </para>
    /// </summary>
    [Serializable]
    public class WelfordOnlineStatistics : IStatistics {
        /// <summary>
        /// Plain running sum, kept only for Sum() and TotalSum; the moments do not use it.
        /// </summary>
        private double _x;
        private ulong _n;
        private double _min;
        private double _max;
        private double _lastKnown;

        /// <summary>
        /// _m1 is the running mean; _m2, _m3 and _m4 are sums of the 2nd, 3rd and 4th powers of
        /// deviations from it, not yet divided by n.
        /// </summary>
        private double _m1;
        private double _m2;
        private double _m3;
        private double _m4;

        /// <summary>
        /// 构造函数
        /// </summary>
        public WelfordOnlineStatistics() {
            Reset();
        }

        /// <summary>
        /// 重设
        /// </summary>
        public void Reset() {
            _x = 0.0;

            _m1 = 0.0;
            _m2 = 0.0;
            _m3 = 0.0;
            _m4 = 0.0;

            _n = 0;
            _min = Double.MaxValue;
            _max = Double.MinValue;
            _lastKnown = Double.NaN;
        }
        /// <summary>
        /// 增加指标
        /// </summary>
        /// <param name="x"></param>
        public void Add(double x) {
            // Count before this value; the moment update needs both the old and the new count.
            ulong n1 = _n;

            _n++;

            double delta, deltaI, deltaI2;
            delta = x - _m1;
            deltaI = delta / _n;
            deltaI2 = deltaI * deltaI;

            // For the first value n1 is 0, so term1 is 0: _m2, _m3 and _m4 stay 0 while _m1
            // becomes x.
            double term1 = delta * deltaI * (n1);
            _m1 += deltaI;
            // Order matters: _m4 must use the old _m3 and _m2, and _m3 the old _m2, so the moments
            // are updated from the highest down.
            _m4 += term1 * deltaI2 * (_n * _n - 3 * _n + 3) + 6 * deltaI2 * _m2 - 4 * deltaI * _m3;
            _m3 += term1 * deltaI * (_n - 2) - 3 * deltaI * _m2;
            // Example: adding 2 then 4 gives, on the second call, delta = 2, deltaI = 1 and term1
            // = 2, so _m1 = 3, _m2 = 2 and Variance() = 2 / 1 = 2.
            _m2 += term1;

            _min = System.Math.Min(_min, x);
            _max = System.Math.Max(_max, x);
            _lastKnown = x;
            _x += x;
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
        /// Returns the arithmetic mean. Returns 0 if no values have been added.
        /// </summary>
        public double Mean() {
            return _m1; // mean
        }

        /// <summary>
        /// Returns the unbiased variance.
        /// </summary>
        public double Variance() {
            return _n < 2 ? Double.NaN : DoVariance(_n); // variance unbiased
        }

        /// <summary>
        /// Returns the unbiased sample standard deviation.
        /// </summary>
        public double StdDev() {
            return _n < 2 ? Double.NaN : DoStdDev(_n); // stdeviation unbiased
        }

        /// <summary>
        /// Returns the unbiased sample standard error.
        /// </summary>
        public double StandardErrorOfMean() {
            return _n < 2 ? Double.NaN : DoStandardErrorOfMean(_n); // standard error
        }

        /// <summary>
        /// Returns the coefficient of variance in percent.
        /// </summary>
        public double CoefficientOfVariation() {
            return _n < 2 ? Double.NaN : DoCoefficientOfVariation(_n); // coefficient of variance %
        }

        /// <summary>
        /// Returns the skewness.
        /// </summary>
        public double Skewness() {
            // Skewness needs three values and kurtosis four, because their bias corrections divide
            // by n - 2 and n - 3.
            return _n < 3 ? Double.NaN : DoSkewness(_n); // skewness
        }

        /// <summary>
        /// Returns the kurtosis.
        /// </summary>
        public double Kurtosis() {
            return _n < 4 ? Double.NaN : DoKurtosis(_n); // kurtosis
        }
        /// <summary>
        /// Returns the sum of the values added since last reset.
        /// </summary>
        public double Sum() {
            return _x;
        }

        /// <summary>
        /// Returns the <strong>Root Mean Square</strong>.
        /// </summary>
        public double RootMeanSquare() {
            // The mean square is the squared mean plus the population variance _m2 / n.
            return _n < 1 ? Double.NaN : System.Math.Sqrt(_m1 * _m1 + _m2 / _n);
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

        /// <summary>
        /// These properties expose the raw state so XmlSerializer can store and restore it. All of
        /// them must be set from one saved instance, because the getters combine them.
        /// </summary>
        [XmlElement("TotalSum")]
        public double TotalSum {
            get { return _x; }
            set { _x = value; }
        }
        [XmlElement("TotalCount")]
        public ulong TotalCount {
            get { return _n; }
            set { _n = value; }
        }
        [XmlElement("Minimum")]
        public double Minimum {
            // Holds the MaxValue sentinel when the series is empty, unlike Min(), which returns
            // NaN then.
            get { return _min; }
            set { _min = value; }
        }
        [XmlElement("Maximum")]
        public double Maximum {
            get { return _max; }
            set { _max = value; }
        }
        /// <summary>
        /// A property cannot share the name of the LastKnown() method, so only the XML element is
        /// called LastKnown.
        /// </summary>
        [XmlElement("LastKnown")]
        public double LastKnownForSerialization {
            get { return _lastKnown; }
            set { _lastKnown = value; }
        }
        [XmlElement("FirstCentralMoment")]
        public double FirstCentralMoment {
            get { return _m1; }
            set { _m1 = value; }
        }
        [XmlElement("SecondCentralMoment")]
        public double SecondCentralMoment {
            get { return _m2; }
            set { _m2 = value; }
        }
        [XmlElement("ThirdCentralMoment")]
        public double ThirdCentralMoment {
            get { return _m3; }
            set { _m3 = value; }
        }
        [XmlElement("FourthCentralMoment")]
        public double FourthCentralMoment {
            get { return _m4; }
            set { _m4 = value; }
        }
        #region Helper methods
        private double DoVariance(ulong n) {
            // _m2 is the sum of squared deviations, so dividing by n - 1 gives the unbiased
            // variance.
            return _m2 / (n - 1.0);
        }
        private double DoStdDev(ulong n) {
            return System.Math.Sqrt(DoVariance(n));
        }
        private double DoStandardErrorOfMean(ulong n) {
            return DoStdDev(_n) / System.Math.Sqrt(n);
        }
        private double DoCoefficientOfVariation(ulong n) {
            // Result is in percent, and _m1 is the mean, so a zero mean gives infinity or NaN.
            return 100 * DoStdDev(_n) / _m1;
        }
        private double DoSkewness(ulong n) {
            if (_n < 3) {
                return Double.NaN;
            } else {
                // Equals n * sqrt(n - 1) / (n - 2) * _m3 / _m2^1.5. Constant data leaves _m2 and
                // _m3 at 0 and gives 0 / 0, which is NaN.
                return ((n * _m3) * System.Math.Sqrt(_m2 / (n - 1)) / (_m2 * _m2 * (n - 2)) * (n - 1));
            }
        }
        /// <summary>
        /// (n * n - 1) / ((n - 2) * (n - 3)) together with 6 / (n + 1) equals (n - 1) / ((n - 2) *
        /// (n - 3)) * ((n + 1) * g + 6), with g = n * _m4 / _m2^2 - 3. Constant data leaves _m2 and
        /// _m4 at 0 and gives NaN.
        /// </summary>
        private double DoKurtosis(ulong n) {
            if (n < 4) {
                return Double.NaN;
            } else {
                // excess kurtosis (bias corrected)
                return ((n * (double)n - 1) / ((n - 2) * (n - 3)) * (n * _m4 / (_m2 * _m2) - 3 + 6.0 / (n + 1)));
            }
        }


        #endregion Helper methods

    }
}
