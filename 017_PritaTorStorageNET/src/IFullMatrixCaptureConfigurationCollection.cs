/*
 * Wraps a native collection of full matrix capture configurations. It exposes a count, lookup by
 * index, removal, and three add methods. Add takes envelope, pulse width and frequency, AddEx also
 * takes a band-pass filter, and AddEx2 adds a mode on top of that. Every configuration handed
 * back, whether looked up or just added, is a new IFullMatrixCaptureConfiguration built with
 * ownership true, so disposing it deletes that native pointer. Indices and the count are unsigned,
 * and each call rethrows any pending native error.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IFullMatrixCaptureConfigurationCollection : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// Set from cMemoryOwn; when true, Dispose issues
  /// delete_IFullMatrixCaptureConfigurationCollection exactly once.
  /// </summary>
  private bool swigCMemOwnBase;

  internal IFullMatrixCaptureConfigurationCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IFullMatrixCaptureConfigurationCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFullMatrixCaptureConfigurationCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IFullMatrixCaptureConfigurationCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The count is a uint, so a loop with an int counter needs a cast. This method does not check
  /// any index against the count.
  /// </summary>
  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IFullMatrixCaptureConfiguration GetFullMatrixCaptureConfiguration(uint index) {
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_GetFullMatrixCaptureConfiguration(swigCPtr, index);
    // Looking up the same index twice gives two separate wrappers, each owning the pointer it
    // received; a zero pointer becomes null.
    IFullMatrixCaptureConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IFullMatrixCaptureConfiguration(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IFullMatrixCaptureConfiguration Add(bool enableEnvelop, double pulseWidth, double pulserFrequency) {
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_Add(swigCPtr, enableEnvelop, pulseWidth, pulserFrequency);
    IFullMatrixCaptureConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IFullMatrixCaptureConfiguration(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Remove(uint index) {
    // The index goes to native code unchecked; if native code records an error, it is thrown here
    // as a managed exception.
    StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_Remove(swigCPtr, index);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IFullMatrixCaptureConfiguration AddEx(bool enableEnvelop, double pulseWidth, double pulserFrequency, IDigitalBandPassFilter filter) {
    // getCPtr sends a null filter as a zero pointer.
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_AddEx(swigCPtr, enableEnvelop, pulseWidth, pulserFrequency, IDigitalBandPassFilter.getCPtr(filter));
    IFullMatrixCaptureConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IFullMatrixCaptureConfiguration(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IFullMatrixCaptureConfiguration AddEx2(bool enableEnvelop, double pulseWidth, double pulserFrequency, IDigitalBandPassFilter filter, FmcModeType mode) {
    // The mode is passed as its int value; otherwise this behaves like AddEx.
    IntPtr cPtr = StorageSWIGPINVOKE.IFullMatrixCaptureConfigurationCollection_AddEx2(swigCPtr, enableEnvelop, pulseWidth, pulserFrequency, IDigitalBandPassFilter.getCPtr(filter), (int)mode);
    IFullMatrixCaptureConfiguration ret = (cPtr == IntPtr.Zero) ? null : new IFullMatrixCaptureConfiguration(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
