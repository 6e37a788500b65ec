using System;

namespace Minoza.BusinessCore.Exceptions
{
    /// <summary>
    /// Exception thrown when an invalid setting is entered in OmniScan, particularly in Beam Calculation Assistant.
    /// </summary>
    public class BeamCalculationException : ArgumentException

    {
        /// <summary>
        /// Initializes a new instance of <see cref="BeamCalculationException"/> class.
        /// </summary>
        /// <param name="message">Exception message.</param>
        /// <param name="paramName">Invalid parameter name.</param>
        public BeamCalculationException(string message, string paramName) : base(message, paramName)
        {
            // Do nothing
        }
    }
}
