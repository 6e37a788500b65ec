namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Position of the signal amplitude in the sounbd path regarding to the refracted angle. 
    /// Please keep in mind that the scanned surface is supposed to be straight and continuous for a correct reading.
    /// </summary>
    public struct SoundPathPosition
	{
        /// <summary>
		/// The time pulse signal in seconds.
		/// </summary>
		public float Time;

        /// <summary>
		/// The distance travelled expressed in meters.
        /// </summary>
        public float Distance;
	}
}
