/*
 * Immutable record of one added point: a position range with its average and unit, plus the
 * context indexes it covers, all fixed at construction.
 */
using System.Collections.Generic;
using BaseUtil.Net.Unit;
using Minoza.Model.UltrasoundTechnology.Sizing;

namespace Minoza.BusinessCore.Calibration
{
    public class AddedPoint : IAddedPoint
    {
        public int Index { get; }
        public double First { get; }
        public double Last { get; }
        public double AveragePosition { get; }
        public UnitType PositionUnit { get; }
        public string DisplayRange => $"[{First} - {Last}]";
        public int FirstContextIndex { get; }
        /// <summary>
        /// Assumes the indexes run consecutively from FirstContextIndex; e.g. first 4 with three
        /// entries gives 6, and an empty list gives 3.
        /// </summary>
        public int LastContextIndex => FirstContextIndex +  ContextPointIndexes.Count - 1;
        public IReadOnlyList<int> ContextPointIndexes { get; }

        public AddedPoint(int addedPointIndex, double first, double last, double averagePosition, UnitType positionUnit, int firstContextIndex, IReadOnlyList<int> contextPointIndexes)
        {
            Index = addedPointIndex;
            First = first;
            Last = last;
            AveragePosition = averagePosition;
            PositionUnit = positionUnit;
            FirstContextIndex = firstContextIndex;
            ContextPointIndexes = contextPointIndexes;
        }
    }
}
