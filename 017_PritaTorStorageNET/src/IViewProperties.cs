/*
 * Wraps native view properties and hands out its palette collection and overlay. Each comes back
 * as a new owning wrapper, or as null when the native side returns a zero pointer.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IViewProperties : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IViewProperties(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IViewProperties obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IViewProperties() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IViewProperties(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IPaletteCollection GetPalettes() {
    // Each call builds a fresh wrapper around the returned pointer, so two calls give two
    // independent wrappers, each of which deletes its own pointer when disposed.
    IntPtr cPtr = StorageSWIGPINVOKE.IViewProperties_GetPalettes__SWIG_0(swigCPtr);
    IPaletteCollection ret = (cPtr == IntPtr.Zero) ? null : new IPaletteCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IOverlay GetOverlay() {
    // Same rule as GetPalettes: null for a zero pointer, otherwise a new owning wrapper.
    IntPtr cPtr = StorageSWIGPINVOKE.IViewProperties_GetOverlay__SWIG_0(swigCPtr);
    IOverlay ret = (cPtr == IntPtr.Zero) ? null : new IOverlay(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
