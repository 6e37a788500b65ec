namespace Minoza.BusinessCore
{
    /// <summary>
    /// TFM type of datasource updater interface
    /// </summary>
    public interface ITfmDataSourceUpdater
    {
        /// <summary>
        /// Update the datasource of the tfm pipeline
        /// </summary>
        void UpdateDataSource();
    }
}
