/*
 * Enumerates two kinds of data, amplitude and position, with fixed numeric values.
 */
namespace Minoza.BusinessCore {
    public enum DataType {
        Amplitude = 0,
        Position = 1
    }
}
