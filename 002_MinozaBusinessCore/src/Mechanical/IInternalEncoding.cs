using System.Linq;

namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>
    /// Internal extension of IEncoding for toggling the raster scan type on all axes at once.
    /// </summary>
    internal interface IInternalEncoding : IEncoding
    {
        /// <summary>
        /// Adds to the inspection type of all the axes the raster scan axis type.
        /// Note this method will be removed when the axis raster scan store another type of axis.
        /// </summary>
        void AddRasterScanToInspectionType();

        /// <summary>
        /// Removes from the inspection type of all the axes the raster scan axis type.
        /// Note this method will be removed when the axis raster scan store another type of axis.
        /// </summary>
        void RemoveRasterScanFromInspectionType();
    }
}
