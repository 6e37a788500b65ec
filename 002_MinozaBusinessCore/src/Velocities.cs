namespace Minoza.BusinessCore
{
    /// <summary>
    /// Ultrasound velocity value
    /// </summary>
    public struct Velocities
    {
        /// <summary>
        /// Current wedge velocity
        /// </summary>
        public double Wedge;

        /// <summary>
        /// Current specimen velocity
        /// </summary>
        public double Specimen;
    }
}
