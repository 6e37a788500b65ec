/*
 * Shared no-op IDisposable. The single static instance is handed out by the null timer and the
 * null scope provider.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    internal class NullScope : IDisposable
    {
        static NullScope()
        {
            NullTimerScope = new NullScope();
        }

        public static NullScope NullTimerScope { get; }

        public void Dispose()
        {

        }
    }
}
