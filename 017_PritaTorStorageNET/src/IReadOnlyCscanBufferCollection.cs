/*
 * Wraps a native collection of read-only Cscan buffers and exposes its count and indexed access
 * through StorageSWIGPINVOKE. Each GetBuffer call builds a fresh IReadOnlyCscanBuffer that owns
 * the returned pointer, and disposing that wrapper calls the native delete for that pointer. Every
 * native call is followed by a rethrow of any pending native exception.
 */
namespace PritaTor.Storage.NET {

public class IReadOnlyCscanBufferCollection : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IReadOnlyCscanBufferCollection(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IReadOnlyCscanBufferCollection obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IReadOnlyCscanBufferCollection() {
    Dispose();
  }

  /// <summary>
  /// The native collection is deleted only when this wrapper was built with ownership. After
  /// Dispose the handle is zero, and later calls pass that zero handle.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IReadOnlyCscanBufferCollection(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyCscanBufferCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// index is not checked against GetCount here. For a count of 3, the usual indices are 0, 1 and
  /// 2. A zero pointer from the native call gives null.
  /// </summary>
  public virtual IReadOnlyCscanBuffer GetBuffer(uint index) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IReadOnlyCscanBufferCollection_GetBuffer(swigCPtr, index);
    IReadOnlyCscanBuffer ret = (cPtr == global::System.IntPtr.Zero) ? null : new IReadOnlyCscanBuffer(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
