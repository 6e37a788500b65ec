/*
 * Wraps a native full matrix capture configuration in an IDisposable class. It passes reads and
 * writes of envelope, pulse width, pulser frequency and mode to StorageSWIGPINVOKE functions, each
 * keyed by one stored handle. The pulser and receiver identifier collections and the band-pass
 * filter come back as new managed wrappers that own the pointers they received. No base class
 * holds native state, so this Dispose is the whole release path. After every call, any pending
 * native error is rethrown as a managed exception.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IFullMatrixCaptureConfiguration : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True while this wrapper must delete its native object. It is cleared as soon as the delete is
  /// issued.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IFullMatrixCaptureConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IFullMatrixCaptureConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  /// <summary>
  /// If the caller never disposes an owned wrapper, this finalizer still releases the native
  /// object. An explicit Dispose suppresses finalization, so this does not run afterwards.
  /// </summary>
  ~IFullMatrixCaptureConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      // With a zero handle (already disposed) nothing is deleted. A non-owning wrapper only has
      // its handle cleared.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IFullMatrixCaptureConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual bool IsEnvelopeEnabled() {
    bool ret = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_IsEnvelopeEnabled(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void EnableEnvelope(bool enable) {
    StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_EnableEnvelope(swigCPtr, enable);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetPulseWidth() {
    double ret = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetPulseWidth(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetPulseWidth(double width) {
    StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_SetPulseWidth(swigCPtr, width);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetPulserFrequency() {
    double ret = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetPulserFrequency(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetPulserFrequency(double frequency) {
    StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_SetPulserFrequency(swigCPtr, frequency);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IIdentifierCollection GetPulserIdentifiers() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetPulserIdentifiers(swigCPtr);
    // Each call builds a new owning IIdentifierCollection, and a zero pointer becomes null. The
    // wrapper exists before the error check runs, so if that check throws, the wrapper is left to
    // its finalizer.
    IIdentifierCollection ret = (cPtr == IntPtr.Zero) ? null : new IIdentifierCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IIdentifierCollection GetReceiverIdentifiers() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetReceiverIdentifiers(swigCPtr);
    IIdentifierCollection ret = (cPtr == IntPtr.Zero) ? null : new IIdentifierCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IDigitalBandPassFilter GetDigitalBandPassFilter() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetDigitalBandPassFilter(swigCPtr);
    // The filter wrapper owns the pointer it received and deletes that native object when disposed
    // or finalized.
    IDigitalBandPassFilter ret = (cPtr == IntPtr.Zero) ? null : new IDigitalBandPassFilter(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual FmcModeType GetMode() {
    // The int from native code is cast straight to FmcModeType. C# does not validate the cast, so
    // an int with no named member is returned as that bare number.
    FmcModeType ret = (FmcModeType)StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_GetMode(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetMode(FmcModeType mode) {
    // The enum crosses to native code as its underlying int; for example, a member with value 1 is
    // passed as 1.
    StorageSWIGPINVOKE.IFullMatrixCaptureConfiguration_SetMode(swigCPtr, (int)mode);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
