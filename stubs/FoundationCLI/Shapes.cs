// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): the mesh contract the model names. The model only passes it on, so
// it carries no members yet.
namespace FoundationCLI.Geometry3D
{
    /// <summary>
    /// What a mesh is built from (its kind and dimensions).
    /// </summary>
    public interface IMeshParameters
    {
    }
}
