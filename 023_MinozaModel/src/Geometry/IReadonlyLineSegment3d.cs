namespace Minoza.Model.Geometry
{
    /// <summary>
    /// Read-only view of a segment in space, given by its two end points.
    /// </summary>
    public interface IReadonlyLineSegment3d
    {
        IReadonlyPoint3d Point1 { get; }
        IReadonlyPoint3d Point2 { get; }
    }
}
