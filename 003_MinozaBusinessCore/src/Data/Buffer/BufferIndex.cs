/*
 * Mutable pair of integer X and Y indexes, accepted by the buffer reader's Read and ReadRange
 * overloads.
 */
namespace Minoza.BusinessCore.Data.Buffer
{
    public struct BufferIndex
    {
        public BufferIndex(int xIndex, int yIndex)
        {
            XIndex = xIndex;
            YIndex = yIndex;
        }
        public BufferIndex(BufferIndex index) : this(index.XIndex, index.YIndex) { }

        public int XIndex;
        public int YIndex;
    }
}
