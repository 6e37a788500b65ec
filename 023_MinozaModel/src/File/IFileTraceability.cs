using BaseUtil.Net.Value.Presentation;

namespace Minoza.Model.File
{
    /// <summary>
    /// Traceability information written with a data file (who, where, which instrument).
    /// </summary>
    public interface IFileTraceability
    {
        IValueProperty<bool> IsActive { get; }

        /// <summary>
        /// The checksum of the file's data, part of the traceability checksum.
        /// </summary>
        uint DataCrc { get; set; }
    }
}
