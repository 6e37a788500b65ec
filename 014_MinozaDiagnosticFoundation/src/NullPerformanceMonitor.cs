/*
 * Performance monitor whose Start, Stop and Dispose do nothing; Diagnostic uses it when monitoring
 * is off.
 */
namespace Minoza.DiagnosticFoundation
{
    internal class NullPerformanceMonitor : IPerformanceMonitor
    {
        public ILogger Logger;

        public void Start()
        {

        }

        public void Stop()
        {

        }

        public void Dispose()
        {

        }
    }
}
