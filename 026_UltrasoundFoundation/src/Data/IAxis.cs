/*
 * Axis given by start, range, end and unit, with copying from another axis and cloning.
 */
using System;
using BaseUtil.Net.Unit;

namespace UltrasoundFoundation.Data
{
    [Obsolete("Replaced by BaseUtil.Net.Data.Axis")]
    public interface IAxis
    {
        float Start { get; }
        float Range { get; }
        float End { get; }
        UnitType Unit { get; }
        void CopyFrom(IAxis axis);
        IAxis Clone();
    }
}
