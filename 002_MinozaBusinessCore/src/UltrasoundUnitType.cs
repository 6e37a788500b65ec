namespace Minoza.BusinessCore
{
    /// <summary>
    /// Unit type
    /// </summary>
    public enum UltrasoundUnitType
    {
        /// <summary>
        /// Positions expressed as time.
        /// </summary>
        Time,

        /// <summary>
        /// Positions expressed as distance.
        /// </summary>
        Distance
    }
}
