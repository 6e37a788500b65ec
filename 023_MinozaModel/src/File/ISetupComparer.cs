namespace Minoza.Model.File
{
    /// <summary>
    /// Compares the current setup with another one.
    /// </summary>
    public interface ISetupComparer
    {
    }
}
