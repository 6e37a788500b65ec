/*
 * Wraps a native Cscan buffer handle for read-only access. Each query passes the held pointer to
 * StorageSWIGPINVOKE and then rethrows any exception the native call left pending. Results that
 * are native objects come back as new wrappers that own their pointer, or as null when the native
 * side returns a zero pointer. Dispose frees the native object at most once, and only when this
 * wrapper owns it; the finalizer takes the same path.
 */
namespace PritaTor.Storage.NET {

public class IReadOnlyCscanBuffer : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  /// <summary>
  /// cMemoryOwn decides whether Dispose calls the native delete. The HandleRef keeps this wrapper
  /// alive for the length of each native call that receives it.
  /// </summary>
  internal IReadOnlyCscanBuffer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IReadOnlyCscanBuffer obj) {
    // A null wrapper maps to a zero handle, so native calls can receive null arguments.
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IReadOnlyCscanBuffer() {
    Dispose();
  }

  public virtual void Dispose() {
    // Ownership is cleared before the delete and the handle is zeroed after it, under the lock.
    // Repeated or concurrent Dispose calls therefore reach the native delete at most once.
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IReadOnlyCscanBuffer(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      // This runs even for wrappers that are not owners or are already disposed, so an explicit
      // Dispose stops the finalizer from running later.
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual ICscanBufferDescriptor GetDescriptor() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IReadOnlyCscanBuffer_GetDescriptor(swigCPtr);
    // Each call builds a new descriptor wrapper that owns whatever pointer came back, so disposing
    // that wrapper calls the native delete for it.
    ICscanBufferDescriptor ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICscanBufferDescriptor(cPtr, true);
    // The native layer records an exception instead of unwinding across the boundary. The check
    // after each call rethrows it here as a managed exception.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetScanCellQuantity() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyCscanBuffer_GetScanCellQuantity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetIndexCellQuantity() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyCscanBuffer_GetIndexCellQuantity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// scanCell and indexCell are forwarded without checks against the two cell quantities. A zero
  /// pointer yields null, and a pending exception is rethrown after the wrapper is built.
  /// </summary>
  public virtual ICscanData Read(uint scanCell, uint indexCell) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IReadOnlyCscanBuffer_Read(swigCPtr, scanCell, indexCell);
    ICscanData ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICscanData(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
