namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Scan orientation.
    /// </summary>
    public enum ScanOrientation
    {
        /// <summary>
        /// Axial or circumferential scanning; ISpecimen.IsAxial reports which one is set.
        /// </summary>
        Axial,
        Circumferential
    }
}
