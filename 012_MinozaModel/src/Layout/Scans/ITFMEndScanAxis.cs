/*
 * Start, end and range of an end scan's horizontal and vertical axes, all in meters.
 */
namespace Minoza.Model.Layout.Scans
{
    public interface ITfmEndScanAxis
    {
        double HorizontalStartInMeter { get; }
        double HorizontalEndInMeter { get; }
        double VerticalStartInMeter { get; }
        double VerticalEndInMeter { get; }
        double HorizontalRangeInMeter { get; }
        double VerticalRangeInMeter { get; }
    }
}
