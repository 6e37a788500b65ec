/*
 * Wraps a native collection of palettes that can be counted, indexed, added to by name and shrunk
 * by index. Every call passes the held handle to StorageSWIGPINVOKE and rethrows a pending native
 * exception afterwards. Palettes returned by GetPalette and Add are new IPalette wrappers that own
 * their native objects.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IPaletteCollection : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPaletteCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPaletteCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPaletteCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IPaletteCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.IPaletteCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IPalette GetPalette(uint index) {
    // No bounds check against GetCount() is made here; the index goes straight to native code, and
    // a zero pointer result yields null.
    IntPtr cPtr = StorageSWIGPINVOKE.IPaletteCollection_GetPalette__SWIG_0(swigCPtr, index);
    IPalette ret = (cPtr == IntPtr.Zero) ? null : new IPalette(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Remove(uint index) {
    // Removal works by position only; any error from native code, such as one for a bad index,
    // arrives as the pending exception.
    StorageSWIGPINVOKE.IPaletteCollection_Remove(swigCPtr, index);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IPalette Add(string name) {
    // The name is passed without any check for empty or repeated names; the new palette is wrapped
    // with ownership true.
    IntPtr cPtr = StorageSWIGPINVOKE.IPaletteCollection_Add(swigCPtr, name);
    IPalette ret = (cPtr == IntPtr.Zero) ? null : new IPalette(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
