/*
 * Names the stage that overflowed: data source, data destination or processing chain. The handler
 * also receives a source string.
 */
namespace Minoza.BusinessCore.Pipeline
{
    public enum OverflowProvenance
    {
        DataSource,
        DataDestination,
        ProcessingChain
    }

    public delegate void Overflow2EventHandler(OverflowProvenance  overflowProvenance, string source);
}
