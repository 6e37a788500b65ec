namespace Minoza.Model.File
{
    /// <summary>
    /// Opens and saves data and setup files.
    /// </summary>
    public interface IFileController
    {
    }
}
