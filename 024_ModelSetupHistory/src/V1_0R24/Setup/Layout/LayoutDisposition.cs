namespace ModelSetupHistory.V1_0R24.Setup.Layout
{
    using ModelSetupHistory.V1_0R24.Setup.Layout.NodeDefinitions;

    /// <summary>
    /// Equals(object) is not overridden, so only IEquatable callers get the LayoutID comparison.
    /// </summary>
    public class LayoutDisposition : System.IEquatable<LayoutDisposition>
    {
        public int LayoutID;
        public string DebugName;
        public LayoutItemDispositionSplit Split;
        public LayoutItemDispositionScan Scan;

        public bool Equals(LayoutDisposition other)
        {
            if (other == null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            // Only LayoutID is compared. DebugName, Split and Scan are ignored.
            return LayoutID == other.LayoutID;
        }
    }
}
