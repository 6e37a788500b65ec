/*
 * Returns the shared export header fields, each as a string: the data file and its date, the
 * group, the focal law, and the scan, index and amplitude ranges.
 */
namespace Minoza.Model.File.Export
{
    internal interface IExportHeaderBuilder
    {
        string GetDataFileName();
        string GetDataFileDate();
        string GetGroupName();
        string GetFocalLaw();
        string GetScanStart();
        string GetScanQty();
        string GetScanResolution();
        string GetIndexStart();
        string GetIndexQty();
        string GetIndexResolution();
        string GetAmplitudeStart();
        string GetAmplitudeEnd();
        string GetAmplitudeResolution();
    }
}
