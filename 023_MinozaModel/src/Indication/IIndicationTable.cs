namespace Minoza.Model.Indication
{
    /// <summary>
    /// The table of the indications recorded on the data.
    /// </summary>
    public interface IIndicationTable
    {
    }
}
