/*
 * Event arguments that carry one PlatformError, set in the constructor.
 */
using System;

namespace Minoza.BusinessCore.PlatformAccess.Interface
{
    public class PlatformErrorEventArgs : EventArgs
    {
        public PlatformError Error { get; }
        public PlatformErrorEventArgs(PlatformError error)
        {
            Error = error;
        }
    }
}
