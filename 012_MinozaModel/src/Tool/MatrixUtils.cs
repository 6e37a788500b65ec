using BaseUtil.Net.Unit;
using FoundationCLI.Geometry3D;
using UltrasoundFoundation.Unit;

namespace Minoza.Model.Tool
{
    public static class MatrixUtils
    {
        /// <summary>
        /// Creates the display unit transformation matrix. Scale is applied from a given unit to default unit <see cref="Units.Instance.DistanceUnitType"/>
        /// </summary>
        /// <param name="unitTypeFrom">Unit to convert from</param>
        /// <returns>Transformation matrix</returns>
        public static TransformationMatrix CreateDisplayUnitTransformationMatrix(UnitType unitTypeFrom)
        {
            // Reads the current global distance unit on each call, so the matrix must be rebuilt
            // after a unit change.
            double factor = UnitUtils.GetConversionFactor(unitTypeFrom, Units.Instance.DistanceUnitType.Value);
            // Uniform scale on all three axes, so only size changes and shape is preserved.
            return TransformationMatrix.CreateScale(new Vector(factor, factor, factor));
        }
    }
}
