/*
 * Two scan orientations, axial and circumferential, as an enum.
 */
namespace Minoza.BusinessCore.Specimen
{
    public enum ScanOrientation
    {
        Axial,
        Circumferential
    }
}
