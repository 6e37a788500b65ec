/*
 * Supplies a new disposable scope on each call, to bracket a block of code.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    public interface ITimerScopeProvider
    {
        IDisposable GetScope();
    }
}
