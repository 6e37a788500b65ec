namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    using BaseUtil.Net.Unit; 
    
    /// <summary>
    /// Simple structure holding TCG point data.
    /// </summary>
    public interface IReadonlyTcgPoint
    {
        /// <summary>
        /// Gets position (depth in millimeter or angle in degree).
        /// </summary>
        double Position
        {
            // Read PositionUnit to tell a depth from an angle.
            get;
        }

        /// <summary>
        /// Gets position unit.
        /// </summary>
        UnitType PositionUnit
        {
            // Read PositionUnit together with Position to know its unit.
            get;
        }

        /// <summary>
        /// Gets sizing value at this point (dB).
        /// </summary>
        double Value
        {
            // Read ValueUnit together with Value.
            get;
        }

        /// <summary>
        /// Gets value unit.
        /// </summary>
        UnitType ValueUnit
        {
            // ValueUnit applies to Value.
            get;
        }
    }
}
