/*
 * Path correction: either half or full.
 */
namespace UltrasoundFoundation
{
    public enum PathCorrectionType
    {
        Half,
        Full
    }
}
