/*
 * Describes a fixed axis by start, end, range and unit.
 */
using BaseUtil.Net.Unit;
using System;

namespace Minoza.Model.Layout.Data
{
    public interface IAxis
    {
        Double Start { get; }
        Double End { get; }
        Double Range { get; }
        UnitType Unit { get; }
    }
}
