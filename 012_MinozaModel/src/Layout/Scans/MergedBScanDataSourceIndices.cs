namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// The data sources of a B-scan: the B-scan of the current context, or the B-scan merged over
    /// the contexts of the group's merged B-scan window.
    /// </summary>
    internal static class MergedBScanDataSourceIndices
    {
        public const int BScan = 0;
        public const int MergedBScan = 1;

        public static int GetDataSourceIndex(bool isMergedBScanEnabled)
        {
            return isMergedBScanEnabled ? MergedBScan : BScan;
        }
    }
}
