namespace Minoza.Model.File
{
    /// <summary>
    /// The places where the model stores its files.
    /// </summary>
    public interface IModelStorageLocations
    {
    }
}
