using System;

namespace Minoza.Model.File
{
    /// <summary>
    /// What a data or setup file tells about itself without being opened: its preview section and
    /// its size. A file without preview gives an empty instance.
    /// </summary>
    public class FilePreviewInfo
    {
        public string FileName { get; set; }

        public DateTime SaveDateTime { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// The name of the acquisition module the file was saved with.
        /// </summary>
        public string Module { get; set; }

        public string Notes { get; set; }

        public string Header { get; set; }

        public int ChannelQuantity { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }

        /// <summary>
        /// The size of the file in bytes.
        /// </summary>
        public long Size { get; set; }
    }
}
