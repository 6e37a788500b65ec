/*
 * Callback that reports, by group id, that a replay found no data, either overall or within the
 * requested box.
 */
namespace Minoza.BusinessCore.Playback
{
    public interface INoDataReporter
    {
        void ReportNoData(uint groupId);

        void ReportNoDataInBox(uint groupId);
    }
}
