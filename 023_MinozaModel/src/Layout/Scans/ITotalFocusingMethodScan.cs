/*
 * Extends a scan with a count of scan data.
 */
namespace Minoza.Model.Layout.Scans
{
    public interface ITotalFocusingMethodScan : IScan
    {
        int ScanDataCount { get; }
    }
}
