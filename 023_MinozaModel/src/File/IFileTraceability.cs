namespace Minoza.Model.File
{
    /// <summary>
    /// Traceability information written with a data file (who, where, which instrument).
    /// </summary>
    public interface IFileTraceability
    {
    }
}
