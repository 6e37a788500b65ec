/*
 * Exception for failures in beam calculation, optionally wrapping the underlying cause as its
 * inner exception.
 */
using System;

namespace Minoza.BusinessCore.Exceptions
{
    public class BeamCalculationException : Exception
    {
        public BeamCalculationException(string message, Exception innerException)
            : base(message, innerException)
        {

        }

        public BeamCalculationException(string message)
            : base(message)
        {

        }
    }
}
