using BaseUtil.Net;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// Converts a VPA number, counted from 1, to the context index, counted from 0, and back.
    /// </summary>
    internal sealed class VpaToContextIndexConverter : IConverter<double, double>
    {
        public double Convert(double vpa)
        {
            return vpa - 1;
        }

        public double ConvertBack(double contextIndex)
        {
            return contextIndex + 1;
        }
    }
}
