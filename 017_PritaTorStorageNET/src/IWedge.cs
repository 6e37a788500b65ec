/*
 * Base wrapper for native wedge objects. The public constructor creates a new native wedge that
 * the wrapper owns. The internal constructor adopts an existing pointer, and derived wedge types
 * use it to hand over their upcast pointers.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWedge : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IWedge(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWedge obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWedge() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IWedge(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// The native wedge is created and adopted with ownership before the pending-exception check, so
  /// if that check throws, the half-built wrapper is left to its finalizer.
  /// </summary>
  public IWedge() : this(StorageSWIGPINVOKE.new_IWedge(), true) {
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
