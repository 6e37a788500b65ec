/*
 * Groups world, view and projection matrices in sequence; three 64-byte matrices make 192 bytes.
 */
using SharpDX;
using System.Runtime.InteropServices;

namespace DxEngine.Direct3D
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct Projections
    {
        public Matrix World;
        public Matrix View;
        public Matrix Projection;
    }
}
