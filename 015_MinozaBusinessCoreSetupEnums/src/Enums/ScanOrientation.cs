/*
 * Scan direction relative to the part: axial or circumferential.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum ScanOrientation
    {
        Axial,
        Circumferential
    }
}
