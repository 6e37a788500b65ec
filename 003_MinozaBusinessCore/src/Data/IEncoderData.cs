using BaseUtil.Net.Unit;
using Minoza.BusinessCore.Mechanical;

namespace Minoza.BusinessCore.Data
{
    /// <summary>
    /// Effective encoder's data used for axis position transformation.
    /// Physical data integrity is managed elsewhere.
    /// </summary>
    public interface IEncoderData
    {
        /// <summary>
        /// Value is in Unit; RawEncoderPosition is the raw count.
        /// </summary>
        EncoderIdentifier Identifier { get; }
        double Value { get; }
        int RawEncoderPosition { get; }
        UnitType Unit { get; }
        /// <summary>
        /// False when the position is outside the data area.
        /// </summary>
        bool IsInsideDataArea { get; }
    }
}
