/*
 * Filter kind and characteristic with high and low cutoff frequencies; an unset filterType reads
 * as Bandpass.
 */
using Minoza.Domain.Setup.Enums;

namespace Minoza.Domain.Setup.Group
{
    public class Filter
    {
        public FilterType filterType { get; set; }
        public double highCutOffFrequency { get; set; }
        public double lowCutOffFrequency { get; set; }
        public FilterCharacteristic characteristic { get; set; }
    }
}
