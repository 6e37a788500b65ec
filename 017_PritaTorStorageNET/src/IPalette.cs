/*
 * Wraps a native palette, exposing its name and its regular and special color sets. Each call
 * passes the held handle to StorageSWIGPINVOKE and rethrows any exception the native side left
 * pending. The ownership flag decides whether Dispose deletes the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IPalette : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPalette(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPalette obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPalette() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IPalette(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual string GetName() {
    // The string comes back through interop marshalling; no null handling is applied here.
    string ret = StorageSWIGPINVOKE.IPalette_GetName(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IColors GetColors() {
    IntPtr cPtr = StorageSWIGPINVOKE.IPalette_GetColors__SWIG_0(swigCPtr);
    // The returned IColors owns its native object, so each call gives the caller a separate
    // wrapper to dispose; a zero pointer yields null.
    IColors ret = (cPtr == IntPtr.Zero) ? null : new IColors(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IColors GetSpecialColors() {
    IntPtr cPtr = StorageSWIGPINVOKE.IPalette_GetSpecialColors__SWIG_0(swigCPtr);
    IColors ret = (cPtr == IntPtr.Zero) ? null : new IColors(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
