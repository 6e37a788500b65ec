/*
 * Maps a business volume position to the model's one by scaling depth, index and scan through the
 * shared UnitSystemConverter.
 */
using Minoza.Model.Data;

namespace Minoza.Model.Tool.Converter
{
    internal class VolumePositionUnitConverter
    {
        private readonly UnitSystemConverter _unitSystemConverter;

        public VolumePositionUnitConverter(UnitSystemConverter unitSystemConverter)
        {
            _unitSystemConverter = unitSystemConverter;
        }

        /// <summary>
        /// Results use the unit in force at call time; positions converted earlier keep the old
        /// unit.
        /// </summary>
        public VolumePosition Convert(BusinessCore.Data.VolumePosition businessVolumePosition)
        {
            return new VolumePosition
            {
                Depth = _unitSystemConverter.ScalePosition(businessVolumePosition.Depth),
                Index = _unitSystemConverter.ScalePosition(businessVolumePosition.Index),
                Scan = _unitSystemConverter.ScalePosition(businessVolumePosition.Scan)
            };
        }
    }
}
