/*
 * Wraps a Win32 timer-queue timer from kernel32. Start creates a periodic timer on the default
 * queue that calls Callback, and Stop or Dispose deletes it through the handle kept in
 * _phNewTimer, so Start must run first.
 */
using System;
using System.Runtime.InteropServices;

namespace DxEngine.Direct3D {
    public class TimerQueueTimer : IDisposable {
        public delegate void WaitOrTimerDelegate(IntPtr lpParameter, bool timerOrWaitFired);

        private enum CreateTimerQueueTimerFlag {
            ExecuteInIoThread = 0x00000001,
        }

        [DllImport("kernel32.dll")]
        static extern bool CreateTimerQueueTimer(out IntPtr phNewTimer,
                                         IntPtr timerQueue, WaitOrTimerDelegate callback, IntPtr parameter,
                                         uint dueTime, uint period, uint flags);

        [DllImport("kernel32.dll")]
        static extern bool DeleteTimerQueueTimer(IntPtr timerQueue, IntPtr timer, IntPtr completionEvent);

        private IntPtr _phNewTimer;

        private readonly uint _delay;

        /// <summary>
        /// The delegate is kept in a field so it stays reachable while native code can still call
        /// it.
        /// </summary>
        private WaitOrTimerDelegate _callback;

        public TimerQueueTimer(uint delay) {
            this._delay = delay;
        }

        public void Start() {
            IntPtr param = IntPtr.Zero;
            _callback = Callback;
            // _delay serves as both due time and period, so 50 gives a first call after 50 ms and
            // then one every 50 ms.
            if(!CreateTimerQueueTimer(out _phNewTimer,
                             IntPtr.Zero, _callback, param, _delay, _delay,
                             (uint)CreateTimerQueueTimerFlag.ExecuteInIoThread)){
                throw new InvalidOperationException();
            }
        }

        private void Callback(IntPtr lpParameter, bool timerOrWaitFired) {
            
        }

        public void Stop() {
            if(!DeleteTimerQueueTimer(IntPtr.Zero,_phNewTimer,IntPtr.Zero)) {
                throw new InvalidOperationException();
            }
        }

        void IDisposable.Dispose() {
            Stop();
        }
    }
}
