using System;
using System.Collections.Generic;

namespace Minoza.BusinessCore.Calibration
{
    /// <summary>
    /// Fills curve values from sizing points; sizing point positions must be in ascending order,
    /// and so must the point positions, because the search only moves forward.
    /// </summary>
    public static class PointsArrayInterpolation
    {
        // P points array：points, defined by position and value
        //   X axis is position
        // O points array：points we want to calculate
        // E points array：points exceeds the P points array
        // |＞ point is to the right of P points array

        // O=====O======O==E==O=========E==========E
        //    X   X   X      X          X
        //    |＞

        public static void ApplyLinearInterpolation(
            float[] pointsToCalculate,
            int sizingPointsQuantity,
            float defaultValue,
            Func<int, double> getSizingPointPosition,
            Func<int, float> getSizingPointValue,
            Func<int, double> getPointPosition)
        {
            if (pointsToCalculate == null)
            {
                // Nothing to calculate    
                return;
            }

            if (getSizingPointPosition == null || 
                getSizingPointValue == null ||
                getPointPosition == null)
            {
                return;
            }

            // With no sizing points every value takes the default.
            if (sizingPointsQuantity == 0)
            {
                FillRemainingValues(pointsToCalculate, 0, defaultValue);
                return;
            }

            int rightPointIndex = 0;
            for (int i = 0; i < pointsToCalculate.Length; i++)
            {
                var position = getPointPosition(i);

                // The search starts from the previous right index, so the whole pass is linear in
                // points plus sizing points.
                rightPointIndex = FindRightSizingPoint(position, rightPointIndex, sizingPointsQuantity, getSizingPointPosition);

                // O left to all P points：default value (outside the data sizing zone)
                if (rightPointIndex == 0)
                {
                    // Points before the first sizing point, or exactly on it, take the default
                    // value rather than the first sizing value.
                    pointsToCalculate[i] = defaultValue;
                    continue;
                }

                // O right to all P points：extended with the last Point (outside the build zone)
                if (rightPointIndex == -1)
                {
                    // Once a point lies at or beyond the last sizing point, all later points are
                    // assumed to as well and take the last value.
                    var finalValue = getSizingPointValue(sizingPointsQuantity - 1);
                    FillRemainingValues(pointsToCalculate, i, finalValue);
                    return;
                }

                var leftPointIndex = rightPointIndex - 1;
                double leftPosition = getSizingPointPosition.Invoke(leftPointIndex);
                double rightPosition = getSizingPointPosition.Invoke(rightPointIndex);
                float leftValue = getSizingPointValue.Invoke(leftPointIndex);
                float rightValue = getSizingPointValue.Invoke(rightPointIndex);

                // For example, sizing points (0, 10) and (2, 20) give 15 at position 1.
                pointsToCalculate[i] = LinearInterpolation(position, leftPosition, rightPosition, leftValue, rightValue);
            }
        }

        private static float LinearInterpolation(double position, double leftPosition, double rightPosition, double leftValue, double rightValue)
        {
            // Distance is never zero here because the right point is strictly greater than the
            // position and the left point is not.
            var distance = rightPosition - leftPosition;
            var percentage = (position - leftPosition) / distance;
            return (float)((rightValue - leftValue) * percentage + leftValue);
        }

        private static int FindRightSizingPoint(double position, int findStartIndex, int sizingPointsQuantity, Func<int, double> getSizingPointPosition)
        {
            for (int j = findStartIndex; j < sizingPointsQuantity; j++)
            {
                // Strictly greater, so a point equal to a sizing position interpolates from the
                // left and gets that sizing point's value.
                if (getSizingPointPosition.Invoke(j) > position)
                {
                    return j;
                }
            }

            // If no P points is found to the right of the point to calculate, return -1  
            return -1;
        }

        private static void FillRemainingValues(IList<float> values, int startIndex, float value)
        {
            for (int i = startIndex; i < values.Count; i++)
            {
                values[i] = value;
            }
        }
    }
}
