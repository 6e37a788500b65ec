namespace Minoza.Model.File
{
    /// <summary>
    /// Settings kept on this instrument, apart from the setup.
    /// </summary>
    public interface ILocalSettings
    {
    }
}
