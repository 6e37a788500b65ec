namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Simple structure holding TCG point reference data.
    /// </summary>
    public interface IReadOnlySizingPoint
    {
        /// <summary>
        /// Gets position (depth in millimeter or angle in degree).
        /// </summary>
        double Position
        {
            // Position is in millimetres for a depth or in degrees for an angle; the interface
            // does not say which unit applies.
            get;
        }

        /// <summary>
        /// Gets sizing value at this point (dB).
        /// </summary>
        double Value
        {
            // The value is in dB.
            get;
        }
    }
}
