/*
 * Parameterless callback type of the ping-pong Overflowed event.
 */
using System; // obsolete

namespace UltrasoundFoundation.Events
{
    [Obsolete("Move this elsewhere if you need it.")]    
    public delegate void OverflowHandler();
}
