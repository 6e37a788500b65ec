/*
 * A single encoder reading: its unit, its converted value, its raw position, and whether it falls
 * inside the data area.
 */
using BaseUtil.Net.Unit;

namespace Minoza.Model.Inspection.Encoder
{
    public class EncoderData
    {
        public UnitType Unit { get; set; }

        public double Value { get; set; }

        public int RawEncoderPosition { get; set; }

        /// <summary>
        /// 包含于数据位置区域范围之内
        /// </summary>
        public bool IsInsideDataArea { get; set; }
    }
}
