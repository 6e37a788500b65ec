/*
 * Wraps a native ultrasound configuration behind a HandleRef and forwards each call to a
 * StorageSWIGPINVOKE entry point. After every native call it checks for a pending native exception
 * and rethrows it as a managed exception. The native object is deleted on Dispose or finalization
 * only when this wrapper was created as its owner. Sub-objects returned here (digitizer
 * technology, firing beam set collection) come back as new wrappers that own their pointers. Enum
 * arguments cross the boundary as ints.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IUltrasoundConfiguration : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// True when this wrapper must delete the native object; it is cleared before deletion so a
  /// second Dispose, or the finalizer after an explicit Dispose, never deletes twice.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IUltrasoundConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IUltrasoundConfiguration obj) {
    // A null wrapper maps to a zero handle, so native calls receive a null pointer instead of this
    // method throwing NullReferenceException.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IUltrasoundConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IUltrasoundConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IDigitizerTechnology GetDigitizerTechnology(UltrasoundTechnology technology) {
    IntPtr cPtr = StorageSWIGPINVOKE.IUltrasoundConfiguration_GetDigitizerTechnology(swigCPtr, (int)technology);
    // A zero pointer becomes null rather than a wrapper; a non-zero result is owned by the new
    // wrapper, which deletes it when that wrapper is disposed.
    IDigitizerTechnology ret = (cPtr == IntPtr.Zero) ? null : new IDigitizerTechnology(cPtr, true);
    // The check runs after the result is wrapped, so if a native exception is pending, the wrapper
    // just built is dropped and left to its finalizer.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IFiringBeamSetCollection GetFiringBeamSetCollection() {
    IntPtr cPtr = StorageSWIGPINVOKE.IUltrasoundConfiguration_GetFiringBeamSetCollection(swigCPtr);
    IFiringBeamSetCollection ret = (cPtr == IntPtr.Zero) ? null : new IFiringBeamSetCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public enum RecurrenceMode {
    Automatic,
    Manual
  }

  public virtual IUltrasoundConfiguration.RecurrenceMode GetRecurrenceMode() {
    // The native int is cast directly to the enum, so a value other than Automatic (0) or Manual
    // (1) passes through as an unnamed enum value.
    IUltrasoundConfiguration.RecurrenceMode ret = (IUltrasoundConfiguration.RecurrenceMode)StorageSWIGPINVOKE.IUltrasoundConfiguration_GetRecurrenceMode(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetRecurrenceMode(IUltrasoundConfiguration.RecurrenceMode mode) {
    StorageSWIGPINVOKE.IUltrasoundConfiguration_SetRecurrenceMode(swigCPtr, (int)mode);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool IsTechnologySupported(UltrasoundTechnology technology) {
    bool ret = StorageSWIGPINVOKE.IUltrasoundConfiguration_IsTechnologySupported(swigCPtr, (int)technology);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
