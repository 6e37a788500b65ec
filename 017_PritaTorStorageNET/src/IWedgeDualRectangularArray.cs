/*
 * Extends IWedgeRectangularArray with a squint angle, read and written as a double through this
 * class's own typed handle.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWedgeDualRectangularArray : IWedgeRectangularArray {
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership of the derived pointer only; the base chain tracks its own pointers.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The pointer is upcast natively for IWedgeRectangularArray, which is always given ownership of
  /// the upcast result.
  /// </summary>
  internal IWedgeDualRectangularArray(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IWedgeDualRectangularArray_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWedgeDualRectangularArray obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWedgeDualRectangularArray() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IWedgeDualRectangularArray(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // This level's handle is cleared first; the base classes then release theirs through
      // base.Dispose.
      base.Dispose();
    }
  }

  public virtual double GetSquintAngle() {
    // Any pending native exception is thrown before the value is returned.
    double ret = StorageSWIGPINVOKE.IWedgeDualRectangularArray_GetSquintAngle(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetSquintAngle(double squintAngle) {
    StorageSWIGPINVOKE.IWedgeDualRectangularArray_SetSquintAngle(swigCPtr, squintAngle);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
