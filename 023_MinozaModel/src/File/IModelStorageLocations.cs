using Minoza.Foundation.Storage;

namespace Minoza.Model.File
{
    /// <summary>
    /// The places where the model stores its files.
    /// </summary>
    public interface IModelStorageLocations
    {
        /// <summary>
        /// Where setups and the last-setup information are kept.
        /// </summary>
        IStorageLocation GetSetupStorageLocation();
    }
}
