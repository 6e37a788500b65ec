namespace ModelSetupHistory.V1_0R4.Setup.Layout
{
    /// <summary>
    /// Describes the zoom properties of a scan.
    /// </summary>
    public class LayoutItemZoom
    {
        /// <summary>
        /// If true, the zoom position and the zoom ratio are displayed.
        /// </summary>
        public bool Show;

        /// <summary>
        /// If true, the zoom is enabled.
        /// </summary>
        public bool Enable;

        /// <summary>
        /// The zoom position.
        /// </summary>
        public double Start;

        /// <summary>
        /// The zoom ratio.
        /// </summary>
        public double Ratio;
    }
}
