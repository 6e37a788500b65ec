/*
 * Plain mutable record of one encoder reading: its identifier, value and unit, whether it falls in
 * the data area, and raw patch and encoder positions, each paired with a validity flag.
 */
using BaseUtil.Net.Unit;
using BusinessEncoderIdentifier = Minoza.BusinessCore.Mechanical.EncoderIdentifier;


namespace Minoza.BusinessCore.Data
{
    public class EncoderData : IEncoderData
    {
        #region Properties

        public BusinessEncoderIdentifier Identifier { get; set; }

        public double Value { get; set; }

        public UnitType Unit { get; set; }

        public bool IsInsideDataArea { get; set; }

        public long RawPatchPosition { get; set; }

        public bool IsRawPatchPositionValid { get; set; }

        public int RawEncoderPosition { get; set; }

        public bool IsRawEncoderPositionValid { get; set; }

        #endregion // Properties

        #region Methods
        /// <summary>
        /// Only identifier, value, unit and data-area flag appear in the text; the raw positions
        /// are left out.
        /// </summary>
        public override string ToString()
        {
            return $"{nameof(Identifier)} {Identifier} - {nameof(Value)} {Value} - {nameof(Unit)} {Unit} - {nameof(IsInsideDataArea)} {IsInsideDataArea}";
        }
        #endregion // Methods
    }
}
