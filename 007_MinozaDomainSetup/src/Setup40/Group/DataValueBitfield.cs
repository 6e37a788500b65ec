namespace Minoza.Domain.Setup40.Group
{
    /// <summary>
    /// The data value of a dataset whose samples are bit fields (the status flags).
    /// </summary>
    public class DataValueBitfield : DataValue
    {
    }
}
