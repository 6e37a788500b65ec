namespace Minoza.Domain.Setup40.Enums
{
    public enum DataType
    {
        Amplitude,
        Status
    }
}
