/*
 * Enumerates two polarity values, normal and inverse, numbered zero and one.
 */
namespace Minoza.BusinessCore.Mechanical {
    public enum Polarity {
        Normal = 0,
        Inverse = 1
    }
}
