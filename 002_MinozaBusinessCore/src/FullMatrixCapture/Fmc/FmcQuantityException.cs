/*
 * Exception with a fixed message saying that reducing to one FMC failed.
 */
using System;

namespace Minoza.BusinessCore.FullMatrixCapture.Fmc
{
    public class FmcQuantityException : Exception
    {
        public FmcQuantityException() : base("Unable to reduce to one FMC.") { }
    }
}
