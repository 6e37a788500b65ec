namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Gate window
    /// </summary>
    public interface IMutableGateWindow
    {
        /// <summary>
        /// Sets the window's gate parameters.
        /// </summary>
        void SetWindowLimits(float start, float end);

        /// <summary>
        /// Sets the scan data stream gate parameters.
        /// </summary>
        void SetAbsoluteValues(float start, float end);
    }
}
