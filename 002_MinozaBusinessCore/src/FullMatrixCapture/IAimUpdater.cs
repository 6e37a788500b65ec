/*
 * Holds a settable refresh-needed flag and a request to update the aim.
 */
namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal interface IAimUpdater
    {
        bool IsRefreshNeeded { get; set; }

        void RequestUpdateAim();
    }
}
