// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): the shape contracts the model names. The model only passes them on,
// so they carry no members yet.
namespace FoundationCLI.Geometry3D
{
    /// <summary>
    /// A straight piece between two points.
    /// </summary>
    public interface ISegment
    {
    }

    /// <summary>
    /// A closed outline made of segments.
    /// </summary>
    public interface IContour
    {
    }

    /// <summary>
    /// A closed volume.
    /// </summary>
    public interface ISolid
    {
    }

    /// <summary>
    /// What a mesh is built from (its kind and dimensions).
    /// </summary>
    public interface IMeshParameters
    {
    }

    /// <summary>
    /// A line segment in space.
    /// </summary>
    public sealed class LineSegment
    {
    }
}
