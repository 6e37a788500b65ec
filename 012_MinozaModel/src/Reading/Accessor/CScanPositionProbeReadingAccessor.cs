/*
 * Gives TFM probe-position readings from the context position at the formation's current column:
 * the Y of its first point, either as is or as its distance from the group's index offset. Status
 * comes from the base class's C-scan data, and the background is always transparent.
 */
using System;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Data;
using Minoza.Model.Display.Colors;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

namespace Minoza.Model.Reading.Accessor
{
    internal class CScanPositionProbeReadingAccessor : CScanPositionReadingAccessor
    {
        /// <summary>
        /// Internal so that the offset variant can read the same group and formation.
        /// </summary>
        internal readonly ITotalFocusingMethodContextGroup Group;
        internal readonly ITotalFocusingMethodFormation Formation;

        internal CScanPositionProbeReadingAccessor(
            ICScanDataAccessor cscanDataAccessor,
            ReadingType readingType,
            ITotalFocusingMethodContextGroup group,
            ITotalFocusingMethodFormation formation) :
            base(cscanDataAccessor, readingType, null, null)
        {
            Formation = formation;
            Group = group;
        }

        public override ReadingValue GetReadingValue()
        {
            // The formation's current column index, cast to uint, selects the context position
            // each time a value is requested.
            var contextPosition = Group.ContextPositions[(uint)Formation.CurrentColumnIndex];
            return new ReadingValue
            {
                Status = CScan.Status,
                Value = contextPosition.FirstPoint.Y,
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }

    internal class CScanPositionProbeWithOffsetReadingAccessor: CScanPositionProbeReadingAccessor
    {
        private readonly IBoundedValue<double> _indexOffset;

        internal CScanPositionProbeWithOffsetReadingAccessor(
            ICScanDataAccessor cscanDataAccessor,
            ReadingType readingType,
            ITotalFocusingMethodContextGroup group,
            ITotalFocusingMethodFormation formation) : 
            base(cscanDataAccessor, readingType, group, formation)
        {
            // Keeps the group's index offset property; its current Value is read on every
            // GetReadingValue call.
            _indexOffset = group.IndexOffset;
        }

        public override ReadingValue GetReadingValue()
        {
            var contextPosition = Group.ContextPositions[(uint)Formation.CurrentColumnIndex];
            return new ReadingValue
            {
                Status = CScan.Status,
                Value = Math.Abs(contextPosition.FirstPoint.Y - _indexOffset.Value),
                BackgroundColor = UltrasoundColors.Transparent
            };
        }
    }
}
