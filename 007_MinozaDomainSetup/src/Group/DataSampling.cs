/*
 * Integer min and max bounds for data sampling.
 */
namespace Minoza.Domain.Setup.Group
{
    public class DataSampling
    {
        public int min { get; set; }
        public int max { get; set; }
    }
}
