namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// The columns of a total focusing method computation zone.
    /// </summary>
    public interface IColumnCollection
    {
    }
}
