/*
 * Wraps a native segment with two end points. Each getter is forwarded to StorageSWIGPINVOKE with
 * the held handle, and any pending native exception is rethrown afterwards. Both getters return a
 * new IPoint that owns its pointer, or null for a zero pointer. Dispose and the finalizer delete
 * the native segment only when this wrapper owns it.
 */
namespace PritaTor.Storage.NET {

public class ISegment : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISegment(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(ISegment obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISegment() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_ISegment(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each call builds a new IPoint wrapper, and disposing it calls the native delete for that
  /// pointer.
  /// </summary>
  public virtual IPoint GetFirstPoint() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.ISegment_GetFirstPoint(swigCPtr);
    IPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new IPoint(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Follows the same steps as GetFirstPoint, using the second native getter.
  /// </summary>
  public virtual IPoint GetSecondPoint() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.ISegment_GetSecondPoint(swigCPtr);
    IPoint ret = (cPtr == global::System.IntPtr.Zero) ? null : new IPoint(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
