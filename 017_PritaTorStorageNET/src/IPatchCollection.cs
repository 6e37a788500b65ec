/*
 * Wraps a native collection of patches that offers only counting and fetching by position. Both
 * calls pass the held handle to StorageSWIGPINVOKE and rethrow any pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IPatchCollection : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPatchCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPatchCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPatchCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IPatchCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetCount() {
    // The count is unsigned, so an empty collection reports 0.
    uint ret = StorageSWIGPINVOKE.IPatchCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IPatch GetPatch(uint arg0) {
    IntPtr cPtr = StorageSWIGPINVOKE.IPatchCollection_GetPatch__SWIG_0(swigCPtr, arg0);
    // Each fetched patch is a new IPatch that owns its native object, so two calls with the same
    // index give two wrappers, each to be disposed.
    IPatch ret = (cPtr == IntPtr.Zero) ? null : new IPatch(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
