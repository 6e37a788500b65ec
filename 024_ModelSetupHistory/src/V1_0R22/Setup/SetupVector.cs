/*
 * Stores a 3D vector as three public doubles, with a typed Equals that needs the same runtime type
 * and exactly equal components.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Math;

namespace ModelSetupHistory.V1_0R22.Setup
{
    using ModelSetupHistory.V1_0R22.Setup.Enums;

    /// <summary>
    /// Like SetupPoint, value equality applies only through the typed IEquatable overload.
    /// </summary>
    public class SetupVector : IEquatable<SetupVector>
    {
        public double X;
        public double Y;
        public double Z;

        public bool Equals(SetupVector other)
        {
            if (other == null)
            {
                return false;
            }
            // Checked before the components, so a vector holding NaN still equals itself, although
            // == fails for NaN against any copy.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            if (other.GetType() != GetType())
            {
                return false;
            }

            return X == other.X && Y == other.Y && Z == other.Z;
        }
    }
}
