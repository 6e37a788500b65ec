/*
 * Declares a single argument-free command that refreshes a current column index.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
    public interface ICurrentColumnUpdater
    {
        void UpdateCurrentColumnIndex();
    }
}
