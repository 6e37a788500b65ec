using Minoza.Model.Layout.Scans;

namespace Minoza.Model.Layout.Disposition.Descriptors
{
    /// <summary>
    /// Common identity of every scan view; each subclass sets Type in its constructor.
    /// </summary>
    abstract class LayoutScanDescriptor
    {
        #region Constructors

        protected LayoutScanDescriptor()
        {
            
        }

        #endregion

        /// <summary>
        /// The type of the scan
        /// </summary>
        public ScanType Type { get; set; }

        /// <summary>
        /// The Id of the scan
        /// </summary>
        public int ScanId { get; set; }

        /// <summary>
        /// The name of the scan
        /// </summary>
        public string Name { get; set; }
    }
}
