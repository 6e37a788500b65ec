/*
 * Mutable pair of float values giving a sound path time and a sound path distance.
 */
namespace Minoza.BusinessCore.Data
{
    public struct SoundPathPosition
    {
        public float Time;
        public float Distance;
    }
}
