/*
 * Wraps a native pair of unsigned scan and index positions, with a getter and setter for each.
 * Every accessor passes the held handle to StorageSWIGPINVOKE and rethrows a pending native
 * exception afterwards, and the ownership flag decides whether Dispose deletes the native object.
 */
using System;
using System.Runtime.InteropServices;

namespace PritaTor.Storage.NET {

public class IPatchPosition : global::System.IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IPatchPosition(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IPatchPosition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IPatchPosition() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IPatchPosition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual uint GetScanPosition() {
    uint ret = StorageSWIGPINVOKE.IPatchPosition_GetScanPosition(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetScanPosition(uint scanPosition) {
    // Values are uint, so negatives cannot be passed, and no range check is made before the native
    // call.
    StorageSWIGPINVOKE.IPatchPosition_SetScanPosition(swigCPtr, scanPosition);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual uint GetIndexPosition() {
    // The index position is read separately from the scan position, so reading both takes two
    // native calls, each with its own pending-exception check.
    uint ret = StorageSWIGPINVOKE.IPatchPosition_GetIndexPosition(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetIndexPosition(uint indexPosition) {
    StorageSWIGPINVOKE.IPatchPosition_SetIndexPosition(swigCPtr, indexPosition);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
