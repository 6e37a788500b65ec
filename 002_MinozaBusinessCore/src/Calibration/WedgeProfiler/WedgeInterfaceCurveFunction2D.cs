/*
 * Specializes the wedge interface curve function to two variables, passing the constructor
 * arguments unchanged to the base class and reporting a variable count of two.
 */
namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
    using System.Collections.Generic;

    // ReSharper disable once InconsistentNaming
    internal class WedgeInterfaceCurveFunction2D : WedgeInterfaceCurveFunction
    {
        public WedgeInterfaceCurveFunction2D(List<double> x, List<double> y, NominalValues nominalValues) : base(x, y, nominalValues)
        {
        }

        protected override double GetThetaParameter(List<double> x)
        {
            // Theta is taken from the second entry of x, so x needs at least two values; a shorter
            // list makes the indexer throw ArgumentOutOfRangeException.
            return x[1];
        }

        public override int NumberOfVariable()
        {
            return 2;
        }
    }
}
