/*
 * A mutable curve point that pairs a position with a value, compares equal to another point when
 * both coordinates are approximately equal, and can be turned into a setup record.
 */
using BaseUtil.Net.Math;
using Minoza.BusinessCore.Setup;
using Minoza.Model.UltrasoundTechnology.Sizing;
using System;

namespace Minoza.BusinessCore.Calibration
{
    public class SizingPoint : ISizingPoint, IReadOnlySizingPoint
    {
        public double Position { get; set; }
        public double Value { get; set; }

        public SizingPoint(double position, double value)
        {
            Position = position;
            Value = value;
        }
        #region Extension Methods.

        /// <summary>
        /// The setup calls the position Time, so Position is copied into Time and Value into Value.
        /// </summary>
        public SizingPointSetup ExtractSetup()
        {
            return new SizingPointSetup()
            {
                Time = Position,
                Value = Value,
            };
        }
        #endregion

        #region Ovverride method.

        public override bool Equals(object obj)
        {
            // Only another SizingPoint can match; null or any other type, including a different
            // IReadOnlySizingPoint implementation, gives false.
            if(!(obj is SizingPoint other))
            {
                return false;
            }

            return Comparison.AreApproximatelyEqual(Position, other.Position) &&
                Comparison.AreApproximatelyEqual(Value, other.Value);
        }

        public override int GetHashCode()
        {
            //Not implemented.
            return 0;
        }

        public override string ToString()
        {
            return $"[{nameof(Position)}: {Position}, {nameof(Value)}: {Value}]";
        }
        #endregion
    }
}
