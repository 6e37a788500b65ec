/*
 * Wraps a native, index-addressed collection of WaveType values. It supports reading the count,
 * reading by index, appending and removing by index. Each operation goes straight to the native
 * side, and any exception the native side leaves pending is rethrown.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWaveTypeCollection : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IWaveTypeCollection(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWaveTypeCollection obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWaveTypeCollection() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IWaveTypeCollection(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetCount() {
    uint ret = StorageSWIGPINVOKE.IWaveTypeCollection_GetCount(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The index is unsigned, so a negative value cannot be passed; this wrapper does no bounds
  /// check, so an index at or past GetCount() goes straight to the native call.
  /// </summary>
  public virtual WaveType GetWaveType(uint index) {
    // The native int is cast to WaveType without validation.
    WaveType ret = (WaveType)StorageSWIGPINVOKE.IWaveTypeCollection_GetWaveType(swigCPtr, index);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void Add(WaveType waveType) {
    // The enum is passed as its int value.
    StorageSWIGPINVOKE.IWaveTypeCollection_Add(swigCPtr, (int)waveType);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual void Remove(uint index) {
    StorageSWIGPINVOKE.IWaveTypeCollection_Remove(swigCPtr, index);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
