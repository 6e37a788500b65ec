/*
 * Gives cursor position accessors per axis, plus flags for whether scan and index data can be
 * sought and a choice of cursor moving mode.
 */
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Position;

namespace Minoza.Model.Data
{
    public interface ICursorPositions
    {
        IValueProperty<bool> IsScanDataSeekable { get; }
        IValueProperty<bool> IsIndexDataSeekable { get; }
        IChoiceProperty<CursorMovingMode> MovingMode { get; }

        /// <summary>
        /// The ForCurrentGroup methods take no group argument, so the group comes from the
        /// implementation; the Create methods below take an explicit groupId.
        /// </summary>
        IPositionPairWithDelta GetAccessorPairForCurrentGroup(AxisType axisType);
        IPositionAccessor GetDataAccessorForCurrentGroup(AxisType axisType);

        IPositionPairWithDelta CreateAccessorPair(AxisType axisType, uint groupId);
        IPositionAccessor CreateDataAccessor(AxisType axisType, uint groupId);
    }
}
