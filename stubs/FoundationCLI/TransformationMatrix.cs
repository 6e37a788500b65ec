// Stand-in for the maker's native geometry library FoundationCLI (namespace
// FoundationCLI.Geometry3D): a 4x4 affine transformation, row-major, acting on column vectors.
namespace FoundationCLI.Geometry3D
{
    public sealed class TransformationMatrix
    {
        /// <summary>
        /// The identity: a point keeps its place.
        /// </summary>
        public TransformationMatrix()
        {
            for (int i = 0; i < 4; i++)
            {
                Values[i, i] = 1.0;
            }
        }

        internal double[,] Values { get; } = new double[4, 4];
    }
}
