using System.Threading;
using Minoza.Model.Layout.Data;

namespace Minoza.Model.Tool
{
    public static class SynchronizationUtils
    {
        /// <summary>
        /// Subscribes a handler to be informed when an <see cref="IAscanCycle"/> is handled on the model's active A-scan.
        /// Then, waits until this handler is called.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="timeoutInMilliseconds">The time to wait before timing out in ms.</param>
        /// <returns><see langword="true"/> if the waiting did not time out meaning that cycle was received, <see langword="false"/> otherwise.</returns>
        public static bool WaitForOneAscan(IUltrasoundController model, int timeoutInMilliseconds = 2000)
        {
            // Assumes the selected layout has at least one A-scan; the first one found counts as
            // the active one.
            var activeAscan = model.DisplaySettings.Layout.Selected.Value.GetScansOfType<Minoza.Model.Layout.Scans.IAscan>()[0];

            var waitHandle = new EventWaitHandle(false, EventResetMode.ManualReset);

            // Manual reset keeps the handle signalled, so a cycle arriving before WaitOne is not
            // lost.
            AscanCycleHandler ascanCycleHandler = cycle => waitHandle.Set();

            activeAscan.SubscribeCycleHandler(ascanCycleHandler);

            bool success = waitHandle.WaitOne(timeoutInMilliseconds);

            // Unsubscribed even on timeout so the handler does not outlive this call.
            activeAscan.UnsubscribeCycleHandler(ascanCycleHandler);
            return success;
        }
    }
}
