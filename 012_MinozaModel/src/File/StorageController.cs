namespace Minoza.Model.File
{
    /// <summary>
    /// Auxiliary class to device data path.
    /// </summary>
    internal class StorageController : IStorageController
    {
        /// <summary>
        /// <see cref="IModelFile.StorageLocations"/>
        /// </summary>

        public IModelStorageLocations StorageLocations { get; set; }


        /// <summary>
        /// Initialize the object with storage location
        /// </summary>
        internal StorageController(IModelStorageLocations storageLocations)
        {
            // The storage locations are kept as given; this constructor does no null check, so a
            // null argument is only found when the property is read.
            StorageLocations = storageLocations;
        }
    }
}
