/*
 * Axis holds a float interval [Start, End] tagged with a unit. The pair Start = float.MaxValue,
 * End = float.MinValue marks an empty axis that Append can grow from. The constructors, CopyFrom,
 * Append and Set (without autoAdjust) check bounds with ValidateRange, so a start above end is
 * rejected unless it is exactly that empty pair. Equality and hashing compare the unit and both
 * bounds.
 */
using System;
using BaseUtil.Net.Unit;

namespace UltrasoundFoundation.Data
{
    [Serializable]
    [Obsolete("Replaced by BaseUtil.Net.Data.Axis")]
    public class Axis : IAxis
    {
        #region IAxis Implementation

        public float Range
        {
            get { return End - Start; }
            set
            {
                ValidateRange(value);
                End = Start + value;
            }
        }

        public float Start { get; private set; }

        public float End { get; private set; }

        public UnitType Unit { get; private set; }

        /// <summary>
        /// The default bounds form the empty pair, so new Axis(unit) starts empty. The first
        /// Append(p) then turns it into [p, p], because Min(MaxValue, p) and Max(MinValue, p) both
        /// return p.
        /// </summary>
        public Axis(UnitType unit, float start = float.MaxValue, float end = float.MinValue)
        {
            ValidateRange(start, end);

            Unit = unit;
            Start = start;
            End = end;
        }

        public Axis(IAxis axis)
        {
            ValidateRange(axis.Start, axis.End);

            // Unit is assigned before CopyFrom because CopyFrom throws NotImplementedException
            // when the units differ; setting it first lets the copy go through.
            Unit = axis.Unit;
            CopyFrom(axis);
        }

        public void CopyFrom(IAxis axis)
        {
            ValidateRange(axis.Start, axis.End);

            if (Unit != axis.Unit)
            {
                throw new NotImplementedException("Copy from an axis with a different unit type is not supported.");
            }

            Start = axis.Start;
            End = axis.End;
        }

        public void Reset()
        {
            Start = float.MaxValue;
            End = float.MinValue;
        }

        public void Append(float position)
        {
            var start = Math.Min(Start, position);
            var end = Math.Max(End, position);

            ValidateRange(start, end);

            Start = start;
            End = end;
        }

        public void Append(IAxis axis)
        {
            // Appending an empty axis leaves this one unchanged, since Min against MaxValue and
            // Max against MinValue keep the current bounds.
            ValidateRange(axis.Start, axis.End);

            Start = Math.Min(Start, axis.Start);
            End = Math.Max(End, axis.End);
        }

        public void Set(float start, float end, bool autoAdjust = false)
        {
            if (autoAdjust)
            {
                // With autoAdjust, Set(5, 2, true) stores [2, 5] instead of throwing. Swapping
                // also turns the empty pair into [MinValue, MaxValue].
                if (start > end)
                {
                    var tmp = start;
                    start = end;
                    end = tmp;
                }
            }
            else
            {
                ValidateRange(start, end);
            }

            Start = start;
            End = end;
        }

        public void Move(float offset)
        {
            Start += offset;
            End += offset;
        }

        public IAxis Clone()
        {
            return MemberwiseClone() as IAxis;
        }

        #endregion

        #region Equality redefinition

        public override int GetHashCode()
        {
            // Equal axes share Start, End and Unit, so they hash alike. The empty pair sums to 0,
            // which leaves just the unit cast to int.
            return (int)(Start + End) + (int)Unit;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Any object that is not an Axis becomes null here and compares unequal.
            return Equals(obj as Axis);
        }

        public bool Equals(Axis other)
        {
            if (other == null)
            {
                return false;
            }

            return Unit == other.Unit && End == other.End && Start == other.Start;
        }

        #endregion

        #region Private Methods

        private void ValidateRange(float range)
        {
            if (range < 0)
            {
                throw new ArgumentException("Negative range is not supported.");
            }
        }

        private void ValidateRange(float start, float end)
        {
            // Only the exact empty pair may have start above end. For example, (3, 1) throws,
            // while (MaxValue, MinValue) passes.
            if (start > end && (start != float.MaxValue || end != float.MinValue))
            {
                throw new ArgumentException("Negative range is not supported.");
            }
        }

        #endregion
    }
}
