/*
 * InvalidOperationException subtype carrying only a message, so handlers for
 * InvalidOperationException also catch it.
 */
using System;

namespace Minoza.BusinessCore
{
    public class StateConstraintViolationException : InvalidOperationException
    {
        public StateConstraintViolationException(string message)
            : base(message)
        {
        }
    }
}
