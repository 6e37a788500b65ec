/*
 * A single call that refreshes zoom availability for all zooms.
 */
namespace Minoza.Model.UltrasoundTechnology.Zoom
{
    internal interface IZoomAvailabilityUpdater
    {
        void UpdateAllZoomsAvailability();
    }
}
