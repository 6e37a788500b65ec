/*
 * Imaging grid made of y and z ImagingLimits.
 */
namespace Minoza.Domain.Setup.Group
{
    public class RectangularGrid
    {
        public ImagingLimits yImagingLimits { get; set; }
        public ImagingLimits zImagingLimits { get; set; }
    }
}
