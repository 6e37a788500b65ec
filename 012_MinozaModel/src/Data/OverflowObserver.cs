/*
 * Relays data overflow notifications from observed pipelines to OverflowStatusChanged, passing
 * each status through a SynchronizationCallback before subscribers see it. Relayed statuses always
 * report "OverflowObserver" as their source. Clearing instead raises None directly on the calling
 * thread under a lock, with the caller's source. Each Observe should be matched by a StopObserving
 * on the same pipeline, or the subscription outlives it.
 */
using Minoza.BusinessCore;
using Minoza.BusinessCore.Pipeline;
using Minoza.DataComponent;
using Minoza.Foundation.Threading;

namespace Minoza.Model.Data {
  internal class OverflowObserver : IClearableData {
    private readonly object _lock;
    private readonly SynchronizationCallback _synchroContext;

    private const string ModelStatus = "OverflowObserver";

    internal event DataOverflowEventHandler OverflowStatusChanged;

    internal OverflowObserver() {
      _lock = new object();
      _synchroContext = new SynchronizationCallback(SynchronizedUpdateStatus);
    }

    internal void Observe(IDataPipeline dataPipeline) {
      dataPipeline.DataOverflowed += DataLayerOverflowed;
    }

    internal void StopObserving(IDataPipeline dataPipeline) {
      dataPipeline.DataOverflowed -= DataLayerOverflowed;
    }

    internal void ClearOverflowStatus(string source) {
      lock (_lock) {
        OverflowStatusChanged?.Invoke(OverflowStatus.None, source);
      }
    }

    public void ClearData() {
      ClearOverflowStatus(ModelStatus);
    }

    internal void RaiseOverflowStatusChanged(OverflowStatus status, string source) {
      // Only the status goes through the synchronization callback; the source argument is not
      // passed on, and subscribers receive ModelStatus instead.
      _synchroContext.Invoke(status);
    }

    private void DataLayerOverflowed(OverflowStatus status, string source) {
      _synchroContext.Invoke(status);
    }

    /// <summary>
    /// Runs through the SynchronizationCallback with the boxed OverflowStatus as its state, which
    /// is why the cast is needed.
    /// </summary>
    private void SynchronizedUpdateStatus(object state) {
      OverflowStatus status = (OverflowStatus)state;
      OverflowStatusChanged?.Invoke(status, ModelStatus);
    }
  }
}
