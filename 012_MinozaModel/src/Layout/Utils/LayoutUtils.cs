using System;
using System.Windows.Threading;


namespace Minoza.Model.Layout.Utils
{
    /// <summary>Tools to simplify layout usage.</summary>
    public static class LayoutUtils
    {
        /// <summary>Activate a layout if it is not activated and show it asynchronously using a WPF dispatcher.</summary>
        /// <param name="layoutToDisplay">Layout to display.</param>
        /// <param name="clearConfiguration">
        /// Indicates if the current configuration must be cleared.
        /// Set it to true when the main system configuration is adapted to a new layout.
        /// </param>
        public static void ShowLayout(ILayout layoutToDisplay, bool clearConfiguration = false)
        {
            if (layoutToDisplay == null)
                return;

            // Activation runs synchronously first so the layout is configured before its deferred
            // Show call is queued.
            EnsureLayoutToDisplayActivated(layoutToDisplay, clearConfiguration);
            ShowLayoutWhenWpfIsReady(layoutToDisplay);
        }

        private static void EnsureLayoutToDisplayActivated(ILayout layoutToDisplay, bool clearConfiguration)
        {
            // A layout that is already activated is not activated again, so clearConfiguration has
            // no effect on it.
            if (layoutToDisplay != null && !layoutToDisplay.IsActivated)
                layoutToDisplay.Activate(clearConfiguration);
        }

        private static void ShowLayoutWhenWpfIsReady(ILayout layoutToDisplay)
        {
            // ContextIdle queues Show after pending layout and render work on the calling thread's
            // dispatcher, so the call returns before the layout is shown.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() => layoutToDisplay.Show()));
        }
    }
}
