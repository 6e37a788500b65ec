/*
 * Looks up a group's positions by axis and position type, either as a List of Position or as a
 * read-only list of editable positions.
 */
using Minoza.Model.Data;
using System.Collections.Generic;

namespace Minoza.Model.Position
{
    internal interface IGroupPositionCollection
    {
        List<Position> GetPositions(AxisType axisType, PositionType type);
        IReadOnlyList<IEditablePosition> GetEditablePositions(AxisType axisType, PositionType type);
    }
}
