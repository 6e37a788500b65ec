/*
 * Wraps a native collection of gates, providing the count and lookup by index or by name. Both
 * lookups return a new IGate that owns the pointer it received, or null when native code returns a
 * zero pointer. Each call rethrows any pending native error.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IGateCollection : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IGateCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IGateCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IGateCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IGateCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The count is unsigned, and GetGate does not check an index against it.
  /// </summary>
  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.IGateCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IGate GetGate(uint index) {
    IntPtr cPtr = StorageSWIGPINVOKE.IGateCollection_GetGate(swigCPtr, index);
    // Looking up one index twice gives two owning wrappers, each to be disposed separately.
    IGate ret = (cPtr == IntPtr.Zero) ? null : new IGate(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IGate FindByName(string name) {
    // The name is passed to native code as given; a null name is not rejected here.
    IntPtr cPtr = StorageSWIGPINVOKE.IGateCollection_FindByName(swigCPtr, name);
    IGate ret = (cPtr == IntPtr.Zero) ? null : new IGate(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
