using System;
using BaseUtil.Net.Data;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using Minoza.Model.Inspection.Encoder;
using Minoza.BusinessCore.Diagnostic;

namespace Minoza.BusinessCore.Data.Buffer
{
    /// <summary>
    ///  The axis below specifies the conversion between patch position (indices) and domain positions.
    ///  In Minoza terminology, the patch position on the domain axis is denoted by an Encoder Position.
    ///  Patch Position must be contiguous in memory : they start for zero at the beginning of the patch
    ///  and are incremented by 1 regardless of the step used for iteration on the domain.
    ///  A step if n will yield a cycle for each n position on the domain and the patch position will be incremented by 1 for each cycle.
    ///  Domain axis will still use the step value directly.
    /// </summary>
    internal class EncoderPositionBufferAxis : IReadOnlyDiscreteAxis
    {
        private readonly double _encoderStepsPerPatchPosition;
        private readonly double _encoderStepsPerDistance;

        /// <summary>
        /// unit used by this axis.
        /// </summary>
        public UnitType Unit { get; }

        /// <summary>
        /// number of valid element along this axis.
        /// </summary>
        public int Count { get; }

        public double Start { get; }
        public double Range { get; }
        public double End { get; }
        public double Resolution { get; }
        public Polarity Polarity { get; }

        /// <summary>
        /// Encoder step per distance ratio
        /// </summary>
        public double EncoderStepPerDistance { get; }
        public bool IsEmpty => Count <= 1;

        //Not supported, structure cannot change
        public event Action<object> Changed
        {
            add { }
            remove { }
        }

        internal EncoderPositionBufferAxis(double encoderStepPerDistance, Polarity polarity, double patchStart, double patchRange, double patchResolution)
        {
            Polarity = polarity;
            Start = patchStart;
            Range = patchRange;
            End = Start + Range;
            Resolution = patchResolution;
            EncoderStepPerDistance = encoderStepPerDistance;

            // Reversed polarity negates steps per distance, so increasing steps move toward
            // decreasing distance.
            _encoderStepsPerDistance = EncoderStepPerDistance * (Polarity == Polarity.Normal ? 1 : -1);
            // This is the number of encoder steps per patch position; for example, a resolution of
            // 0.5 at 10 steps per unit gives 5.
            _encoderStepsPerPatchPosition = Resolution *_encoderStepsPerDistance;

            // Validation runs after the fields are assigned, so a throw leaves a half-built object
            // that the caller never receives.
            ValidateRangeAndResolution(Range, Resolution);
            LogResolutionWarning(Range, Resolution);

            Count = CalculateDataCount(Range,Resolution);
        }

        internal EncoderPositionBufferAxis(UnitType unit, double encoderStepPerDistance, Polarity polarity, double patchStart, double patchRange, double patchResolution)
            : this(encoderStepPerDistance, polarity, patchStart, patchRange, patchResolution)
        {
            Unit = unit;
        }

        /// <summary>
        /// convert distance to encoder steps int  (positions on the physical axis)
        /// </summary>
        /// <param name="distance"> distance to convert </param>
        /// <returns> equivalent encoder steps </returns>
        public int ToInt(double distance)
        {
            // The result is rounded to the nearest step and measured from Start; with Start 0, 10
            // steps per unit and distance 1.26, it gives 13.
            return (int)Math.Round((distance - Start) * _encoderStepsPerDistance);
        }

        /// <summary>
        /// convert encoder step (on physical axis) to distance.
        /// </summary>
        public double ToDouble(int encoderStep)
        {
            //Be careful with double errors here, as we cannot add two the encoder step.
            //We need to ensure a commutative behavior as there are uses cases where we have no way to tell 
            //wich of the +resolution or +step should be done first...
            double numSteps = encoderStep / _encoderStepsPerPatchPosition;
            return Start + numSteps * Resolution;
        }

        public bool IsValueMatchResolution(double value)
        {
            throw new NotSupportedException("Useless for EncoderPositionBufferAxis.");
        }

        public IReadOnlyDiscreteAxis CloneDiscreteAxis()
        {
            throw new NotSupportedException("Useless for EncoderPositionBufferAxis.");
        }

        public IReadOnlyAxis CloneAxis()
        {
            throw new NotSupportedException("Useless for EncoderPositionBufferAxis.");
        }

        private static void ValidateRangeAndResolution(double range, double resolution)
        {
            // The absolute value means the sign test below only ever trips for a negative range.
            double resolutionAbs = Math.Abs(resolution);

            if (resolutionAbs.AreApproximatelyEqual(0))
            {
                throw new ArgumentException("resolution must be non null.");
            }

            // must both be <0 or both be >0
            if ( (range.IsSmallerThan(0) && resolutionAbs.IsGreaterThan(0)) ||
                    (range.IsGreaterThan(0) && resolutionAbs.IsSmallerThan(0)))
            {
                throw new ArgumentException("range and resolution must have the same sign (polarity)");
            }
        }

        private void LogResolutionWarning(double range, double resolution)
        {
            // A tolerance of 1e-12 absorbs floating error in the division before the warning
            // fires.
            bool rangeIsAMultipleOfResolution =  range.IsDivisibleBy(resolution, 1E-12);

            if (!rangeIsAMultipleOfResolution)
            {
                DiagnosticSingleton.Instance.Logger.LogWarning($"Range {range} does not match resolution {resolution} : resulting data count will be clipped to {CalculateDataCount(range, resolution)}.", nameof(LogResolutionWarning));
            }
        }

        private static int CalculateDataCount(double range, double resolution)
        {
            // Truncation plus one counts both ends; range 10 with resolution 3 gives 4, and range
            // 9 gives 4.
            return (int)(range / resolution) + 1;
        }
    }
}
