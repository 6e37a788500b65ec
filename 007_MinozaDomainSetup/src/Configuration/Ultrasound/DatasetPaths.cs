/*
 * Holds two path strings, for normalized amplitude data and status data.
 */
namespace Minoza.Domain.Setup.Configuration.Ultrasound
{
    public class DatasetPaths
    {
        public string normalizedAmplitude { get; set; }
        public string status { get; set; }
    }
}
