/*
 * Extends IWedgeBlock with an exit point, read and written as a double on the native conventional
 * wedge. Its typed handle and ownership flag are separate from those of its base classes.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWedgeConventional : IWedgeBlock {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer goes to IWedgeBlock, which upcasts again for IWedge, so one native object
  /// ends up held by three handles, one per class level.
  /// </summary>
  internal IWedgeConventional(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IWedgeConventional_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWedgeConventional obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWedgeConventional() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IWedgeConventional(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // Releases this level's handle first; base.Dispose then walks down through IWedgeBlock to
      // IWedge.
      base.Dispose();
    }
  }

  public virtual double GetExitPoint() {
    // Reads through this class's own typed handle, not the base handles.
    double ret = StorageSWIGPINVOKE.IWedgeConventional_GetExitPoint(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetExitPoint(double exitPoint) {
    StorageSWIGPINVOKE.IWedgeConventional_SetExitPoint(swigCPtr, exitPoint);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
