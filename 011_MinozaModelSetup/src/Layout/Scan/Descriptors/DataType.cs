/*
 * Says whether a view shows amplitude data, value zero, or position data.
 */
namespace Minoza.Model.Setup.Layout.Scan.Descriptors
{
    public enum DataType
    {
        Amplitude = 0,
        Position = 1,
    }
}
