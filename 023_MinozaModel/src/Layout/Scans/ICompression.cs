namespace Minoza.Model.Layout.Scans
{
    /// <summary>
    /// How the data of a surface view is compressed to fit the screen.
    /// </summary>
    public interface ICompression
    {
    }
}
