/*
 * Angle correction choice: either none or true depth.
 */
namespace UltrasoundFoundation
{
    public enum AngleCorrectionType
    {
        None,
        TrueDepth
    }
}
