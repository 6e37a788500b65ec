using System;
using System.Diagnostics;

namespace BaseUtil.Net.Math
{
    /// <summary>
    /// Represents a point in a 3D space using a cylindrical system.
    /// </summary>
    public struct Point3DPolar
    {
        /// <summary>
        /// Phi is an angle in radians. Rho is expected to be non-negative.
        /// </summary>
        private double rho;
        private double phi;
        private double z;

        /// <summary>
        /// Instanciates a new Point3DPolar Object.
        /// </summary>
        /// <param name="r">Rho value.</param>
        /// <param name="teta">Phi value.</param>
        /// <param name="h">Z value.</param>
        public Point3DPolar(double r, double teta, double h)
        {
            this.rho = r;
            this.phi = teta;
            this.z = h;

            // The checks run after assignment and only in debug builds. Release builds accept any
            // value.
            ValidRhoValue(rho);
            ValidPhiValue(phi);
        }

        /// <summary>
        /// Represents the first axis of the point, the Rho axis (cylindrical coordinate system).
        /// </summary>
        public double Rho 
        { 
            get { return rho; }
            // Validated before storing, so every write to Rho is checked in debug builds.
            set { ValidRhoValue(value); rho = value;} 
        }

        /// <summary>
        /// Represents the second axis of the point, the Phi axis (cylindrical coordinate system).
        /// </summary>
        public double Phi 
        { 
            get { return phi; } 
            set { ValidPhiValue(value); phi = value;} 
        }

        /// <summary>
        /// Represents the third axis of the point, the Z axis (cylindrical coordinate system).
        /// </summary>
        public double Z 
        { 
            get { return z; } 
            set { z = value;} 
        }

        private void ValidRhoValue(double r)
        {
            // Negative radii are reported only in debug builds.
            System.Diagnostics.Debug.Assert(r >= 0, "Rho value must be 0 or higher 0."); 
        }

        private void ValidPhiValue(double p)
        {
            System.Diagnostics.Debug.Assert((p >= -System.Math.PI || p < System.Math.PI), "Phi value must be in the interval : ]-PI, PI].");
        }
    }
}
