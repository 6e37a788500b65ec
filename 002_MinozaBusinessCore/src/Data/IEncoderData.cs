using Minoza.BusinessCore.Mechanical;
using BaseUtil.Net.Unit;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// The encoder value
    /// </summary>
    public interface IEncoderData
    {
        /// <summary>
        /// Encoder identifier
        /// </summary>
        EncoderIdentifier Identifier { get; }

		/// <summary>
		/// The value encoder in meter
		/// </summary>
        double Value { get; }
        
        /// <summary>
		/// The query encoder position in scan direction
        /// </summary>
        int RawEncoderPosition { get; }

        /// <summary>
        /// The encoder unit
        /// </summary>
        UnitType Unit { get; }

        /// <summary>
        /// Determines if the encoder is in range with the data area.
        /// </summary>
        bool IsInsideDataArea { get; }
	}
}
