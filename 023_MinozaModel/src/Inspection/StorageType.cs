namespace Minoza.Model.Inspection
{
    /// <summary>
    /// How the inspection data is stored; Ray keeps the data of every beam.
    /// </summary>
    public enum StorageType
    {
        Ray
    }
}
