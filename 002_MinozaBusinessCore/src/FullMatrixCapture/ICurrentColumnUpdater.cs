namespace Minoza.BusinessCore.FullMatrixCapture
{
    /// <summary>
    /// Update the current column index
    /// </summary>
    public interface ICurrentColumnUpdater
    {
        /// <summary>
        /// Update the current column index
        /// </summary>
        void UpdateCurrentColumnIndex();
    }
}
