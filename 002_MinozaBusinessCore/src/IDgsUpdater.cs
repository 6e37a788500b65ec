namespace Minoza.BusinessCore
{
    /// <summary>
    /// Interface to update DGS from Conventional Ui.
    /// </summary>
    public interface IDgsUpdater
    {
        /// <summary>
        /// Perform DGS recalculation
        /// </summary>
        void RecalculateDgs();
    }
}
