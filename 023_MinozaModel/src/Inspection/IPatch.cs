namespace Minoza.Model.Inspection
{
    /// <summary>
    /// One area of the part covered by a group during the inspection.
    /// </summary>
    public interface IPatch
    {
    }
}
