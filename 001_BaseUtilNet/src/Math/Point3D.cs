using System;

namespace BaseUtil.Net.Math
{
    /// <summary>
    /// Represents a point in an 3D space using a cartesian system.
    /// </summary>
    public struct Point3D
    {
        /// <summary>
        /// Plain mutable value type. Copies are independent, so changes to a returned point do not
        /// affect the source.
        /// </summary>
        private double x;
        private double y;
        private double z;

        /// <summary>
        /// Instanciates a new Point3D Object.
        /// </summary>
        /// <param name="firstAxisValue">Value of the fisrt axis of the point. (X value)</param>
        /// <param name="secondAxixValue">Value of the second axis of the point. (Y value)</param>
        /// <param name="thirdAxisValue">Value of the third axix of the point. (Z value)</param>
        public Point3D(double firstAxisValue, double secondAxixValue, double thirdAxisValue)
        {
            // The three arguments are stored as X, Y and Z in that order, with no validation.
            this.x = firstAxisValue;
            this.y = secondAxixValue;
            this.z = thirdAxisValue;
        }

        /// <summary>
        /// Represents the first axis of the point.
        /// </summary>
        public double X 
        { 
            get { return x; }
            set { x = value; } 
        }

        /// <summary>
        /// Represents the second axis of the point.
        /// </summary>
        public double Y 
        { 
            get { return y; }
            set { y = value; } 
        }

        /// <summary>
        /// Represents the third axis of the point.
        /// </summary>
        public double Z 
        { 
            get { return z; }
            set { z = value; } 
        }

    }
}
