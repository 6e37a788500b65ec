using System;

namespace BaseUtil.Net.Math
{
    /// <summary>
    /// Offers methods to convert coordinates between two systems.
    /// </summary>
    public static class CoordinatesConversion
    {
        /// <summary>
        /// Converts a point labeled in cartesian system into point labeles a a cylindrical system.
        /// </summary>
        /// <param name="ptC">Point in cartesian system.</param>
        /// <returns>The same point described in a cylindrical system.</returns>
        public static Point3DPolar CartesianToCylindrical(Point3D ptC)
        {
            // The radial distance in the XY plane. It is zero only on the Z axis.
            double r = System.Math.Sqrt(ptC.X * ptC.X + ptC.Y * ptC.Y); 
            // On the Z axis the angle is undefined, and 0 is returned for it.
            double teta = 0;
            double h = ptC.Z;

             //Check if the point is the origin point.
            if (r != 0)
            {
                //Check if the radius is alinged on the X axis (y = 0).
                //So teta can be 0 or PI.
                if ((ptC.Y == 0) && (ptC.X < 0))
                {
                    // On the negative X axis, x + r is zero, so the half-angle formula below would
                    // divide by zero. The angle is set to PI directly.
                    teta = System.Math.PI;
                }
                else
                {
                    // The half-angle identity gives an angle in (-PI, PI) without quadrant checks.
                    // Example: (0, 1) gives r = 1 and 2 * atan(1 / 1) = PI/2.
                    teta = 2 * System.Math.Atan(ptC.Y / (ptC.X + r));
                }
            }
            return new Point3DPolar(r, teta, h);
        }

        /// <summary>
        /// Converts a point labeled in cartesian system into point labeles a a cylindrical system.
        /// The cartesian origine point (0,0,0) is equivalent to the origine point of a surface. (X,Y axis)
        /// </summary>
        /// <param name="ptC">Point in cartesian system.</param>
        /// <param name="radius">The biggest radius of the surface.</param>
        /// <returns>The same point described in a cylindrical system. The cartesian origine "0,0,0" will the point of the Outside diameter of the surface.</returns>
        public static Point3DPolar CartesianToCylindricalOutsideDiameter(Point3D ptC, double radius)
        {
            // X is measured inward from the outer radius, so it must lie between 0 and radius.
            System.Diagnostics.Debug.Assert(radius >= System.Math.Abs(ptC.X), "radius value must be higher than ptC.X.");
            System.Diagnostics.Debug.Assert(ptC.X >= 0, "ptC.X must be higher than 0.");
                
            // Converts a depth from the outer surface into a distance from the axis. Example:
            // radius 10 and X = 2 give 8.
            double newX = radius - ptC.X;
            Point3D temp = new Point3D(newX, ptC.Y, ptC.Z); 
            Point3DPolar result = CartesianToCylindrical(temp);
           
            // Converts back to a depth below the outer surface. The Rho setter asserts it is
            // non-negative, which holds only if the shifted point lies within radius of the axis.
            result.Rho = radius - result.Rho;
            return result;
        }

        /// <summary>
        /// Converts a point labeled in cylindrical system into point labeles a a cartesian system. 
        /// </summary>
        /// <param name="ptP">Point in cylendrical system.</param>
        /// <returns>The same point described in a cartesian system.</returns>
        public static Point3D CylindricalToCartesian(Point3DPolar ptP)
        {
            // Phi is in radians.
            double x = ptP.Rho * System.Math.Cos(ptP.Phi); 
            double y = ptP.Rho * System.Math.Sin(ptP.Phi);
            double z = ptP.Z;
            return new Point3D(x, y, z);
        }

         /// <summary>
        /// Converts a point labeled in cylindrical system into point labeles a a cartesian system.
        /// Same as function CartesianToCylindricalOutSideDiameter.
        /// The cylindircal origine point (0,0,0) is equivalent to the origine point of a surface (Outside diameter).
        /// </summary>
        /// <param name="ptP">Point in cylendrical system.</param>
        /// <param name="radius">The biggest radius of the surface.</param>
        /// <returns>The same point described in a cartesian system. The cylendrical origine "0,0,0" will the point of the Outside diameter of the surface.</returns>
        public static Point3D CylindricalToCartesianOutsideDiameter(Point3DPolar ptP, double radius)
        {
            System.Diagnostics.Debug.Assert(radius >= ptP.Rho, "radius value must respect this condition : radius > ptPolar.Rho");

            // Rho is a depth from the outer surface here. It becomes a true radius before the
            // trigonometry is applied.
            double result = radius - ptP.Rho;
            Point3DPolar temp = new Point3DPolar(result, ptP.Phi, ptP.Z);
            Point3D ret = CylindricalToCartesian(temp);

            // X is reported as a distance inward from the outer radius, matching
            // CartesianToCylindricalOutsideDiameter.
            ret.X = radius - ret.X;
            return ret;
        }

        /// <summary>
        /// Computes the length of an arc of circle. Uses the formula : arc = rho.phi
        /// </summary>
        /// <param name="rho">Circle's radius.</param>
        /// <param name="phi">Angle.</param>
        /// <returns>The length of the arc of the circle.</returns>
        public static double AngleToCircumferentialArc(double rho, double phi)
        {
            System.Diagnostics.Debug.Assert(rho >= 0, "rho value is less than 0.");
            // The arc is limited to one full turn in either direction. The sign of phi carries
            // over to the arc.
            System.Diagnostics.Debug.Assert(System.Math.Abs(phi) <= 2 * System.Math.PI, "Absolute value of phi value is higher than 2 * PI. Arc value can't be higher than the circonference.");

            return rho * phi;
        }

        /// <summary>
        /// Computes the angle value of an arc. Inverse of AngleToCircumferentialArc.
        /// </summary>
        /// <param name="rho">Circle's radius.</param>
        /// <param name="arc">The length of the arc.</param>
        /// <returns>One Angle.</returns>
        public static double CircumferentialArcToAngle(double rho, double arc)
        {
            // A zero radius would divide by zero below.
            System.Diagnostics.Debug.Assert(rho > 0, "rho value must be higher than 0.");
            System.Diagnostics.Debug.Assert(arc <= 2 * System.Math.PI * rho, "arc value must respect this condition : Arc > 2 * PI * rho");
 
            // The inverse of rho * phi. Example: an arc of PI at rho 2 gives PI/2.
            return arc / rho;
        }

        /// <summary>
        /// Converts a point labeled in cylindrical system into a point labeled in an arc coordinate system.
        /// Same as function CartesianToCylindricalOutSideDiameter.
        /// The cylendrical origine "0;0;0" is equivalent to the origine of the outside diameter of the surface.
        /// </summary>
        /// <param name="ptP">Point in cylendrical system.</param>
        /// <param name="radius">The biggest radius of the surface.</param>
        /// <returns>The same point described in a arc coordinate system. The cylendrical origine "0;0;0" will be the origine point of the arc coordinate system.</returns>
	    public static Point3D CylindricalToArcCoordinateOutsideDiameter(Point3DPolar ptP, double radius)
        {
            System.Diagnostics.Debug.Assert(radius > ptP.Rho, "radius value must respect this condition : (radius) > ptPolar.Rho");

            // Converts the depth from the outer surface into a radius, so the arc length is
            // measured on the circle at that radius.
            double newRhoValue = radius - ptP.Rho;
            Point3DPolar temp = new Point3DPolar(newRhoValue, ptP.Phi, ptP.Z);
            Point3D res = CylindricalToArcCoordinate(temp);
            // Only X is converted back to a depth. Y stays the arc length at the true radius.
            res.X = radius - res.X;
            return res;
        }

        /// <summary>
        /// Converts a point labeled in cylindrical system into a point labeled in an arc coordinate system.
        /// In this system :
        /// - the rho's value corresponds to the X axis.
        /// - the length of the arc drawn be the combination of (rho,phi) corresponds to the Y axis.
        /// - thus, the cylindircal origine "0;0;0" is the origine of the arc coordinate system (point 0;0;0).
        /// </summary>
        /// <param name="ptP">Point in cylendrical system.</param>
        /// <returns>The same point described in a arc coordinate system.</returns>
	    public static Point3D CylindricalToArcCoordinate(Point3DPolar ptP)
        {
            Point3D result = new Point3D();
            result.X = ptP.Rho;
            // Y is the arc length at this point's own radius, not at a fixed reference radius.
            result.Y = AngleToCircumferentialArc(ptP.Rho,ptP.Phi);
            result.Z = ptP.Z;
            return result;
        }

        /// <summary>
        /// Converts a point labeled in a arc coordinate system into a point labeled in a cylindrical coordinate system.
        /// Same as function CartesianToCylindricalOutSideDiameter.
        /// </summary>
        /// <param name="pt">Point in a cartesian system.</param>
        /// <param name="radius">The biggest radius of the surface.</param>
        /// <returns>The same point described in a cylindrical system. The cylendrical origine "0;0;0" will be the outside diameter of the surface</returns>
         public static Point3DPolar ArcCoordinateToCylindricalOutsideDiameter(Point3D pt, double radius)
        {
            System.Diagnostics.Debug.Assert(pt.X >= 0, "pt.X must be higher than 0.");
            System.Diagnostics.Debug.Assert(radius >= pt.X, "radius value must be higher than pt.X.");

            // Converts the depth into the radius the arc was measured on.
            double newRhoValue = radius - pt.X;
            Point3D temp = new Point3D(newRhoValue, pt.Y, pt.Z); 
            Point3DPolar result = ArcCoordinateToCylindrical(temp);
            // Restores Rho as a depth from the outer surface.
            result.Rho = radius - result.Rho;
            return result;
        }

        /// <summary>
        /// Converts a point labeled in a arc coordinate system into a point labeled in a cylindrical coordinate system.
        /// In  arc coordinate system :
        /// - the rho's value corresponds to the X axis.
        /// - the length of the arc drawn be the combination of (rho,phi) corresponds to the Y axis.
        /// - thus, the cylindircal origine "0;0;0" is the origine of the arc coordinate system (point 0;0;0).
        /// </summary>
        /// <param name="pt">Point in a arc coordinate system.</param>
        /// <returns>The same point described in a cylindrical system.</returns>
	    public static Point3DPolar ArcCoordinateToCylindrical(Point3D pt)
        {
            System.Diagnostics.Debug.Assert(pt.X >= 0, "ptCart.X must be higher than 0.");

            Point3DPolar result = new Point3DPolar();
            result.Rho = pt.X;
            // Fails the rho > 0 assertion when X is 0, that is, on the axis.
            result.Phi = CircumferentialArcToAngle(pt.X, pt.Y);
            result.Z = pt.Z;
            return result;
        }
    }
}
