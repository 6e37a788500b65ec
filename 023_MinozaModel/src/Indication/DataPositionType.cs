namespace Minoza.Model.Indication
{
    /// <summary>
    /// Kind of position an indication table entry holds, as opposed to a reading.
    /// </summary>
    public enum DataPositionType
    {
    }
}
