// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): the mesh contract the model names, and its two kinds (a box by its
// sizes, or any solid). The model only passes them on to the renderer.
namespace FoundationCLI.Geometry3D
{
    /// <summary>
    /// What a mesh is built from (its kind and dimensions).
    /// </summary>
    public interface IMeshParameters
    {
    }

    /// <summary>
    /// A box centred on the origin, by its sizes along the renderer's X, Y and Z axes.
    /// </summary>
    public sealed class BoxParameters : IMeshParameters
    {
        public BoxParameters(float sizeX, float sizeY, float sizeZ)
        {
            SizeX = sizeX;
            SizeY = sizeY;
            SizeZ = sizeZ;
        }

        public float SizeX { get; }
        public float SizeY { get; }
        public float SizeZ { get; }
    }

    /// <summary>
    /// A mesh made of the surfaces of a solid.
    /// </summary>
    public sealed class SolidParameters : IMeshParameters
    {
        public SolidParameters(ISolid solid)
        {
            Solid = solid;
        }

        public ISolid Solid { get; }
    }
}
