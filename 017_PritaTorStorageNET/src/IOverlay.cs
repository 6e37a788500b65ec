/*
 * Wraps a native overlay so managed code can read and change its scale, translation, rotation,
 * width and thickness, and fetch its segment and circle collections. Each accessor passes the held
 * native handle to a StorageSWIGPINVOKE entry point, then rethrows any exception the native side
 * left pending before returning. Object results come back as new wrappers that own their native
 * objects, while scalar results are plain doubles. Native memory owned by this wrapper is released
 * by Dispose or, if Dispose is never called, by the finalizer.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IOverlay : global::System.IDisposable {
  /// <summary>
  /// Native pointer paired with this wrapper, so the wrapper stays reachable during each native
  /// call that receives it; reset to a zero handle once disposed.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; cleared before the delete so the delete
  /// runs at most once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IOverlay(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IOverlay obj) {
    // A null wrapper maps to a zero handle, so callers can pass null through to native code
    // without a separate check.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Runs only if Dispose was never called, because Dispose suppresses finalization.
  /// </summary>
  ~IOverlay() {
    Dispose();
  }

  public virtual void Dispose() {
    // The lock and the zero-handle check make Dispose repeatable: a second call, from user code or
    // the finalizer, finds the handle zeroed and skips the delete.
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IOverlay(swigCPtr);
        }
        // The handle is cleared even for non-owning wrappers, so methods called after Dispose pass
        // a zero pointer to the native call.
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual IPoint GetLocalScale() {
    IntPtr cPtr = StorageSWIGPINVOKE.IOverlay_GetLocalScale(swigCPtr);
    // A zero pointer becomes null; otherwise the new IPoint owns the native result (true), so
    // disposing it frees that object, and each call builds a fresh wrapper.
    IPoint ret = (cPtr == IntPtr.Zero) ? null : new IPoint(cPtr, true);
    // The pending check runs after wrapping, so when the native call reported an error, any
    // wrapper already built is left to its finalizer.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IPoint GetLocalTranslation() {
    IntPtr cPtr = StorageSWIGPINVOKE.IOverlay_GetLocalTranslation(swigCPtr);
    IPoint ret = (cPtr == IntPtr.Zero) ? null : new IPoint(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IPoint GetTranslation() {
    IntPtr cPtr = StorageSWIGPINVOKE.IOverlay_GetTranslation(swigCPtr);
    IPoint ret = (cPtr == IntPtr.Zero) ? null : new IPoint(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ISegmentCollection GetSegments() {
    IntPtr cPtr = StorageSWIGPINVOKE.IOverlay_GetSegments(swigCPtr);
    ISegmentCollection ret = (cPtr == IntPtr.Zero) ? null : new ISegmentCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual ICircleCollection GetCircles() {
    IntPtr cPtr = StorageSWIGPINVOKE.IOverlay_GetCircles(swigCPtr);
    ICircleCollection ret = (cPtr == IntPtr.Zero) ? null : new ICircleCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetThickness() {
    // Scalar getters need no null handling; only the pending native exception is checked.
    double ret = StorageSWIGPINVOKE.IOverlay_GetThickness(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetWidth() {
    double ret = StorageSWIGPINVOKE.IOverlay_GetWidth(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetRotation() {
    double ret = StorageSWIGPINVOKE.IOverlay_GetRotation(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetScale() {
    double ret = StorageSWIGPINVOKE.IOverlay_GetScale(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetThickness(double arg0) {
    // No validation happens here; the value goes straight to native code and any error surfaces
    // through the pending-exception check below.
    StorageSWIGPINVOKE.IOverlay_SetThickness(swigCPtr, arg0);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetWidth(double arg0) {
    StorageSWIGPINVOKE.IOverlay_SetWidth(swigCPtr, arg0);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetRotation(double arg0) {
    StorageSWIGPINVOKE.IOverlay_SetRotation(swigCPtr, arg0);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void SetScale(double arg0) {
    StorageSWIGPINVOKE.IOverlay_SetScale(swigCPtr, arg0);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
