// Stand-in for SharpDX.Diagnostics.VSGraphicsDebugger, the programmatic capture of Visual Studio's
// graphics diagnostics, which is not in SharpDX 4.0.1. Without that in-app capture component there
// is no .vsglog to write: the log's name is kept and each capture is reported on the trace
// listeners.
using System.Diagnostics;

namespace SharpDX.Diagnostics
{
    public class VSGraphicsDebugger
    {
        private readonly string _logFileName;
        private int _frame;

        public VSGraphicsDebugger(string logFileName)
        {
            _logFileName = logFileName;
        }

        public void BeginCapture()
        {
            _frame++;
            Trace.TraceInformation("VSGraphicsDebugger: frame {0} asked for in {1}; no graphics capture component here.", _frame, _logFileName);
        }

        public void EndCapture()
        {
            Trace.TraceInformation("VSGraphicsDebugger: frame {0} ended.", _frame);
        }
    }
}
