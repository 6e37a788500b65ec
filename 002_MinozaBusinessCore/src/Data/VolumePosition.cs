namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// A position in the inspected volume.
    /// </summary>
    public struct VolumePosition
    {
        /// <summary>
        /// Depth coordinate.
        /// </summary>
        public float Depth;

        /// <summary>
        /// Index coordinate.
        /// </summary>
        public float Index;

        /// <summary>
        /// Scan coordinate.
        /// </summary>
        public float Scan;
    }
}
