/*
 * Specializes the wedge interface curve function to one variable, passing the constructor
 * arguments unchanged to the base class and reporting a variable count of one.
 */
namespace Minoza.BusinessCore.Calibration.WedgeProfiler
{
    using System.Collections.Generic;

    // ReSharper disable once InconsistentNaming
    internal class WedgeInterfaceCurveFunction1D : WedgeInterfaceCurveFunction
    {
        public WedgeInterfaceCurveFunction1D(List<double> x, List<double> y, NominalValues nominalValues) : base(x, y, nominalValues)
        {
        }
        
        protected override double GetThetaParameter(List<double> x)
        {
            // Theta is fixed at zero, and x is not read, so any list, even an empty one, gives the
            // same result.
            return 0.0;
        }

        public override int NumberOfVariable()
        {
            return 1;
        }
    }
}
