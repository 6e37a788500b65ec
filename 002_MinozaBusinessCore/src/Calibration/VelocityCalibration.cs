/*
 * Calibrates velocity from two echoes as the ratio of their path distance difference to their time
 * difference, and reports whether it lies within the target group's total velocity limits.
 */
using System;
using BaseUtil.Net.Math;

namespace Minoza.BusinessCore.Calibration
{
    internal static class VelocityCalibration
    {
        public static VelocityCalibrationResult Calibrate(VelocityCalibrationInputs inputs)
        {
            // Equal times would divide by zero and equal distances would give zero velocity, so
            // both pairs must differ.
            if (Comparison.AreApproximatelyEqual(inputs.FirstMeasuredEchoTime, inputs.SecondMeasuredEchoTime) ||
                Comparison.AreApproximatelyEqual(inputs.FirstTargetEchoFullpathDistance, inputs.SecondTargetEchoFullpathDistance))
            {
                throw new ArgumentException("p1 and p2 must be different");
            }

            double minLimit = inputs.TargetContextGroup.Velocity.TotalVelocity.Minimum;
            double maxLimit = inputs.TargetContextGroup.Velocity.TotalVelocity.Maximum;

            // Example: distances 100 and 40 with times 20 and 5 give 60 / 15 = 4; absolute values
            // make the order of the echoes irrelevant.
            double detectedMedium = Math.Abs(inputs.FirstTargetEchoFullpathDistance - inputs.SecondTargetEchoFullpathDistance) /
                Math.Abs(inputs.FirstMeasuredEchoTime - inputs.SecondMeasuredEchoTime);

            return new VelocityCalibrationResult(RangeChecker.IsInRange(detectedMedium, minLimit, maxLimit), detectedMedium, inputs.TargetContextGroup);
        }
    }
}
