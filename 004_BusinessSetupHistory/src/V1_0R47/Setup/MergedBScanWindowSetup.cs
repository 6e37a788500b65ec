namespace BusinessSetupHistory.V1_0R47.Setup
{
    /// <summary>
    /// Defines the context indexes covered by the b-scan visualization window.
    /// The selected b-scan information also starts the context of <see cref="FirstContextIndex"/> for the first line
    /// and stop the context at <see cref="LastContextIndex"/> for the last line.
    /// </summary>
    public sealed class MergedBScanWindowSetup : System.IEquatable<MergedBScanWindowSetup>
    {
        /// <summary>
        /// Defines if the AEA data area sent by the firmware is limited by the window described in the context group.
        /// The merged bscan is then computed with a smaller data area.
        /// </summary>
        public bool IsEnabled;

        /// <summary>
        /// Identifies the first context of the context group selected by the user for the visualization of the b-scan.
        /// This context is represented by the first b-scan line.
        /// The payoff is to limit the bandwidth between the firmware and the software.
        /// Only information of context sent to the host app relative to B-Scan should be the one selected.
        /// </summary>
        public int FirstContextIndex;

        /// <summary>
        /// Identifies the last context of the context group selected by the user for the visualization of the b-scan.
        /// This context is represented by the last b-scan line.
        /// The payoff is to limit the bandwidth between the firmware and the software.
        /// It allows to remove last lines of the scan axis
        /// (for instance an endless setup without clicker or last context of the last configuration).
        /// Only information of context sent to the host app relative to B-Scan should be the one selected.
        /// </summary>
        public int LastContextIndex;

        public bool Equals(MergedBScanWindowSetup other)
        {
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(other, this))
            {
                return true;
            }

            // All three fields compare exactly, and the indexes are compared even when IsEnabled
            // is false.
            return other.IsEnabled == IsEnabled
                && other.FirstContextIndex == FirstContextIndex
                && other.LastContextIndex == LastContextIndex;
        }

        public override bool Equals(object obj)
        {
            // The class is sealed, so the as-cast succeeds only for this exact type.
            return Equals(obj as MergedBScanWindowSetup);
        }

        public override int GetHashCode()
        {
            // With a constant hash, equal windows always hash alike, and lookups in a hashed
            // collection fall back to Equals.
            return 0;
        }
    }
}
