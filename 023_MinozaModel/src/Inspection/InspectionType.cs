namespace Minoza.Model.Inspection
{
    /// <summary>
    /// How the part is covered: along one line, or line after line (raster). OneLineScan is 0, as
    /// in the business setup.
    /// </summary>
    public enum InspectionType
    {
        OneLineScan,
        Raster
    }
}
