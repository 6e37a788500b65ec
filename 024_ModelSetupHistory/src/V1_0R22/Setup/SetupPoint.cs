/*
 * Two-coordinate point compared by exact coordinate values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
    using ModelSetupHistory.V1_0R22.Setup.Enums;

    public class SetupPoint
    {
        public double X;
        public double Y;

        public bool Equals(SetupPoint other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // The type check makes a derived point unequal to a base one.
            if (other.GetType() != GetType())
            {
                return false;
            }

            // This is exact double comparison: 0.1+0.2 against 0.3 is unequal, and a NaN
            // coordinate makes a point unequal to any copy of itself.
            return X == other.X && Y == other.Y;
        }


    }
}
