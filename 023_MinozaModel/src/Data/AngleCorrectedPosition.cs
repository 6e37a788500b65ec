namespace Minoza.Model.Data
{
    /// <summary>
    /// A position corrected for the beam angle, expressed in view coordinates.
    /// </summary>
    public struct AngleCorrectedPosition
    {
        /// <summary>
        /// Depth position in view coordinates
        /// </summary>
        public float Depth;

        /// <summary>
        /// Surface position in view coordinates
        /// </summary>
        public float Surface;
    }
}
