/*
 * Names the two encoder axes: scan and index.
 */
namespace Minoza.BusinessCore.Setup.Enums
{
    public enum EncoderAxis
    {
        Scan,
        Index
    }
}
