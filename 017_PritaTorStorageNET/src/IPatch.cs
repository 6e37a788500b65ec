/*
 * Wraps a native patch, giving access to its scan and index axes, its surface mapping and its scan
 * type. Axis getters return IAxis wrappers that own their objects. GetSurface reads the native
 * surface type and returns a plane or cylinder wrapper that does not own the object. Each call
 * passes the held handle to StorageSWIGPINVOKE and rethrows a pending native exception.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IPatch : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPatch(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPatch obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPatch() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IPatch(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual IAxis GetScanAxis() {
    IntPtr cPtr = StorageSWIGPINVOKE.IPatch_GetScanAxis__SWIG_0(swigCPtr);
    IAxis ret = (cPtr == IntPtr.Zero) ? null : new IAxis(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IAxis GetIndexAxis() {
    IntPtr cPtr = StorageSWIGPINVOKE.IPatch_GetIndexAxis__SWIG_0(swigCPtr);
    IAxis ret = (cPtr == IntPtr.Zero) ? null : new IAxis(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IMappingUV GetSurface() {
    IntPtr cPtr = StorageSWIGPINVOKE.IPatch_GetSurface(swigCPtr);
    // Unlike the other getters, this checks for a pending exception before anything is wrapped, so
    // a native error leaves no wrapper behind.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == IntPtr.Zero)
      return null; 
    // The surface kind is read from the native object to choose the concrete wrapper; for example,
    // a plane result becomes an IPlaneSurface over the same pointer.
    switch ((SurfaceType)StorageSWIGPINVOKE.GetSurfaceType(new HandleRef(null, cPtr))) {
      case SurfaceType.plane:
        // Ownership false means disposing the returned surface leaves the native surface in place.
        return new IPlaneSurface(cPtr, false);
      case SurfaceType.cylinder:
        return new ICylinderSurface(cPtr, false);
      default:
        // A surface kind other than plane or cylinder has no wrapper here, so it throws.
        throw new global::System.InvalidCastException();
    }
  }

  public virtual ScanType GetScanType() {
    // The native int is cast straight to ScanType, so an unlisted value gives an undefined enum
    // value, not an error.
    ScanType ret = (ScanType)StorageSWIGPINVOKE.IPatch_GetScanType(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetScanType(ScanType scanType) {
    StorageSWIGPINVOKE.IPatch_SetScanType(swigCPtr, (int)scanType);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
