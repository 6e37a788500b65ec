namespace Minoza.Model.Geometry
{
    /// <summary>
    /// Read-only view of a point in space.
    /// </summary>
    public interface IReadonlyPoint3d
    {
        double X { get; }
        double Y { get; }
        double Z { get; }
    }
}
