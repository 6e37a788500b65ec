using Minoza.Foundation.Storage;
using Minoza.Model.File;

namespace Minoza.Start
{
    /// <summary>
    /// Data and setups are kept in the same folder.
    /// </summary>
    public sealed class ModelStorageLocations : IModelStorageLocations
    {
        public ModelStorageLocations(IStorageLocation data) { Data = data; }
        public IStorageLocation Data { get; }
        public IStorageLocation GetSetupStorageLocation() => Data;
    }
}
