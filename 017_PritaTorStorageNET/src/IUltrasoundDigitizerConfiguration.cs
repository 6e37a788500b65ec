/*
 * Wraps a native digitizer configuration and reuses IUltrasoundConfiguration.RecurrenceMode to get
 * and set its recurrence mode. Ownership, disposal and the rethrow of pending native exceptions
 * follow the same pattern as the other wrappers here. Technology queries pass UltrasoundTechnology
 * to native code as an int. GetDigitizerTechnologyConfiguration returns null for a zero pointer
 * and otherwise an owning wrapper.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IUltrasoundDigitizerConfiguration : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IUltrasoundDigitizerConfiguration(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IUltrasoundDigitizerConfiguration obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IUltrasoundDigitizerConfiguration() {
    Dispose();
  }

  public virtual void Dispose() {
    // Locking the wrapper serializes Dispose between user code and the finalizer thread; the
    // handle is zeroed even when this wrapper did not own the pointer, so later calls pass a null
    // pointer.
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IUltrasoundDigitizerConfiguration(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual IUltrasoundConfiguration.RecurrenceMode GetRecurrenceMode() {
    // Cast straight from the native int with no range check, so unknown values survive as unnamed
    // enum values.
    IUltrasoundConfiguration.RecurrenceMode ret = (IUltrasoundConfiguration.RecurrenceMode)StorageSWIGPINVOKE.IUltrasoundDigitizerConfiguration_GetRecurrenceMode(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetRecurrenceMode(IUltrasoundConfiguration.RecurrenceMode mode) {
    StorageSWIGPINVOKE.IUltrasoundDigitizerConfiguration_SetRecurrenceMode(swigCPtr, (int)mode);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual bool IsTechnologySupported(UltrasoundTechnology technology) {
    bool ret = StorageSWIGPINVOKE.IUltrasoundDigitizerConfiguration_IsTechnologySupported(swigCPtr, (int)technology);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IDigitizerTechnologyConfiguration GetDigitizerTechnologyConfiguration(UltrasoundTechnology technology) {
    IntPtr cPtr = StorageSWIGPINVOKE.IUltrasoundDigitizerConfiguration_GetDigitizerTechnologyConfiguration(swigCPtr, (int)technology);
    // Null for a zero pointer; otherwise the returned wrapper owns the pointer and deletes it on
    // its own Dispose.
    IDigitizerTechnologyConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IDigitizerTechnologyConfiguration(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
