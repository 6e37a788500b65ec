/*
 * Wraps a native gate, passing its enable state, absolute mode, start, length, threshold,
 * in-cycle-data flag and name to StorageSWIGPINVOKE functions through one stored handle. The
 * setters for absolute mode, length, start and threshold do not return void. Each returns the
 * native result as an IAdjustedParameterCollection that owns its pointer, or null for a zero
 * pointer. Enable and InCycleData return nothing, and GetName returns a string. After every native
 * call, any pending native error is rethrown as a managed exception.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IGate : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete the native gate; cleared before the delete is issued.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IGate(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// A null gate yields a zero handle, so native code receives a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(IGate obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// Releases an undisposed owned gate during garbage collection; an explicit Dispose suppresses
  /// this.
  /// </summary>
  ~IGate() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // For example, a wrapper built with cMemoryOwn false only has its handle zeroed. One built
      // with true issues delete_IGate once, and any later call finds a zero handle and skips the
      // delete.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IGate(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual void Enable(bool state) {
    StorageSWIGPINVOKE.IGate_Enable(swigCPtr, state);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool GetAbsoluteMode() {
    bool ret = StorageSWIGPINVOKE.IGate_GetAbsoluteMode(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IAdjustedParameterCollection SetAbsoluteMode(bool enable) {
    IntPtr cPtr = StorageSWIGPINVOKE.IGate_SetAbsoluteMode(swigCPtr, enable);
    // The returned collection owns its native object and deletes it when disposed or finalized.
    // Because it is built before the error check, it is left to its finalizer if the check throws.
    IAdjustedParameterCollection ret = (cPtr == IntPtr.Zero) ? null : new IAdjustedParameterCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetLength() {
    double ret = StorageSWIGPINVOKE.IGate_GetLength(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IAdjustedParameterCollection SetLength(double length) {
    // Follows the same pattern as SetAbsoluteMode: the native result is wrapped with ownership
    // true, and a zero pointer becomes null.
    IntPtr cPtr = StorageSWIGPINVOKE.IGate_SetLength(swigCPtr, length);
    IAdjustedParameterCollection ret = (cPtr == IntPtr.Zero) ? null : new IAdjustedParameterCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual double GetStart() {
    double ret = StorageSWIGPINVOKE.IGate_GetStart(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IAdjustedParameterCollection SetStart(double start) {
    IntPtr cPtr = StorageSWIGPINVOKE.IGate_SetStart(swigCPtr, start);
    IAdjustedParameterCollection ret = (cPtr == IntPtr.Zero) ? null : new IAdjustedParameterCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual int GetThreshold() {
    int ret = StorageSWIGPINVOKE.IGate_GetThreshold(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Unlike start and length, the threshold crosses as an int, so a fractional value must be
  /// converted by the caller first.
  /// </summary>
  public virtual IAdjustedParameterCollection SetThreshold(int threshold) {
    IntPtr cPtr = StorageSWIGPINVOKE.IGate_SetThreshold(swigCPtr, threshold);
    IAdjustedParameterCollection ret = (cPtr == IntPtr.Zero) ? null : new IAdjustedParameterCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual bool IsEnabled() {
    bool ret = StorageSWIGPINVOKE.IGate_IsEnabled(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void InCycleData(bool state) {
    StorageSWIGPINVOKE.IGate_InCycleData(swigCPtr, state);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool IsInCycleData() {
    bool ret = StorageSWIGPINVOKE.IGate_IsInCycleData(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual string GetName() {
    string ret = StorageSWIGPINVOKE.IGate_GetName(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
