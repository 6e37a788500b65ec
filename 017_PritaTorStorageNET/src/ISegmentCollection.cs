/*
 * Wraps a native collection of segments that can be changed. It reports the count, fetches a
 * segment by index, removes one by index and appends a new one. Segment results are wrapped as
 * owning ISegment objects, or null for a zero pointer. Every native call is followed by a rethrow
 * of any pending native exception. Dispose and the finalizer delete the native collection only
 * when this wrapper owns it.
 */
namespace PritaTor.Storage.NET {

public class ISegmentCollection : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISegmentCollection(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(ISegmentCollection obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISegmentCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_ISegmentCollection(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.ISegmentCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// index is forwarded without checks. For a count of 3, the positions are 0 to 2. Each call
  /// returns a new owning wrapper.
  /// </summary>
  public virtual ISegment GetSegment(uint index) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.ISegmentCollection_GetSegment__SWIG_0(swigCPtr, index);
    ISegment ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISegment(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Remove does not touch ISegment wrappers taken earlier; they still hold the pointers they were
  /// built with.
  /// </summary>
  public virtual void Remove(uint index) {
    StorageSWIGPINVOKE.ISegmentCollection_Remove(swigCPtr, index);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Add takes no arguments and returns the new segment wrapped as owner, or null for a zero
  /// pointer.
  /// </summary>
  public virtual ISegment Add() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.ISegmentCollection_Add(swigCPtr);
    ISegment ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISegment(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
