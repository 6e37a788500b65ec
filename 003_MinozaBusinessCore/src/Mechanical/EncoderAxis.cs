/*
 * Names the two encoder axes, scan and index, as an enum.
 */
namespace Minoza.BusinessCore.Mechanical
{
    /// <summary>Axis Specification.</summary>
    public enum EncoderAxis
    {
        Scan,

        Index
    }
}
