/*
 * Queries positions by axis and position type, with overloads that narrow the result further to a
 * group technology or to an int group id; every overload returns a read-only list.
 */
using System.Collections.Generic;

namespace Minoza.Model.Position
{
    using Minoza.Model.Data;
    using Minoza.Model.UltrasoundTechnology;

    internal interface IInternalPositionCollection
    {
        IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType);
        IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType, Technology groupTechnology);
        IReadOnlyList<Position> GetPositions(AxisType axisType, PositionType positionType, int groupId);
    }
}
