/*
 * Disposable monitor whose work runs between its Start and Stop calls.
 */
using System;

namespace Minoza.DiagnosticFoundation
{
    public interface IPerformanceMonitor : IDisposable
    {
        void Start();
        void Stop();
    }
}
