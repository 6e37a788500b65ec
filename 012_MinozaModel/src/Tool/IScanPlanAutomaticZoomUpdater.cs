namespace Minoza.Model.Tool
{
    /// <summary>
    /// This class provides a method to trigger the TFM Scan Plan zoom update.
    /// </summary>
    public interface IScanPlanAutomaticZoomUpdater
    {
        /// <summary>
        /// Triggers the TFM Scan Plan zoom update.
        /// </summary>
        void Update();
    }
}
