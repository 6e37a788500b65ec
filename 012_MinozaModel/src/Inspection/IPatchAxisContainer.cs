/*
 * Holds the scan and index model axes of a patch.
 */
namespace Minoza.Model.Inspection
{
    internal interface IPatchAxisContainer
    {
        IModelAxis Scan { get; }

        IModelAxis Index { get; }
    }
}
