using MathNet.Numerics;
using MathNet.Numerics.LinearRegression;

namespace BaseUtil.Net.Math.Interpolation
{
    /// <summary>
    /// Least-squares polynomial whose coefficients are stored lowest order first, as returned by
    /// the fit.
    /// </summary>
    public sealed class Polynomial
    {
        readonly double[] _coefficients;

        Polynomial(double[] coefficients)
        {
            _coefficients = coefficients;
        }

        /// <summary>
        ///     Generates an order <paramref name="order"/> polynomial from the specified range of points.
        /// </summary>
        /// <param name="x">
        ///     The x-coordinates of the points.
        /// </param>
        /// <param name="y">
        ///     The y-coordinates of the point. This array must have the same length as <paramref name="x"/>
        /// </param>
        /// <returns>
        ///   An order <paramref name="order"/> polynomial fitted by least squares to the specified points.
        /// </returns>
        /// <seealso cref="Fit"/>
        public static Polynomial Interpolate(double[] x, double[] y, int order)
        {
            // QR decomposition solves the least-squares system; order 2 yields three coefficients
            // c0, c1, c2.
            double[] coefficients = MathNet.Numerics.Fit.Polynomial(x, y, order, DirectRegressionMethod.QR);
            return new Polynomial(coefficients);
        }

        public double Evaluate(double x)
        {
            // Example: coefficients {1, 2, 3} at x = 2 give 1 + 2*2 + 3*4 = 17.
            return MathNet.Numerics.Polynomial.Evaluate(x, _coefficients);
        }
    }
}
