namespace Minoza.Domain.Setup40.Enums
{
    public enum DatasetFormat
    {
        Raw,
        BitDepthCompression
    }
}
