/*
 * Kind of data value, either amplitude or position.
 */
namespace Minoza.Model.Data
{
    public enum DataType
    {
        Amplitude,
        Position,
    }
}
