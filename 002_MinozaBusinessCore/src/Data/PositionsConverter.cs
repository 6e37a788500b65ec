namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Conversions from the positions a sample gets through the processing chain.
    /// </summary>
    internal static class PositionsConverter
    {
        /// <summary>
        /// Keeps the volume-corrected depth, index and scan of the sample.
        /// </summary>
        public static VolumePosition ToVolumeCorrectedPosition(Positions positions)
        {
            return new VolumePosition
            {
                Depth = positions.VolumeDepth,
                Index = positions.VolumeIndex,
                Scan = positions.VolumeScan
            };
        }
    }
}
