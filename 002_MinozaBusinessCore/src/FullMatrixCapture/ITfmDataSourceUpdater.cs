namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Update the datasource of a TFM group.
    /// </summary>
    public interface ITfmDataSourceUpdater
    {
        /// <summary>
        /// Update the datasource of a TFM group.
        /// </summary>
        void UpdateDataSource();
    }
}
