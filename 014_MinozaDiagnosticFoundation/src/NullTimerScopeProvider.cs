/*
 * Scope provider whose scopes do nothing; Diagnostic returns it when diagnostics are off.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    public class NullTimerScopeProvider : ITimerScopeProvider
    {
        internal NullTimerScopeProvider()
        {
        }

        public IDisposable GetScope()
        {
            return NullScope.NullTimerScope;
        }
    }
}
