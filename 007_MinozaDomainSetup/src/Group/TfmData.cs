/*
 * Ties a TfmDescription id to its firing source, amplitude and status data.
 */
namespace Minoza.Domain.Setup.Group
{
    public class TfmData
    {
        public uint tfmDescriptionId { get; set; }
        public FiringSourceData firingSource { get; set; }
        public Amplitude amplitude { get; set; }
        public TfmStatus status { get; set; }
    }
}
