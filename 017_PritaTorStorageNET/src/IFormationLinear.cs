/*
 * Wraps a native linear formation as a subclass of IFormation, passing each getter and setter to a
 * StorageSWIGPINVOKE function along with the stored handle. The constructor splits one native
 * pointer into two views. The base class gets an upcast pointer and treats it as owned. This class
 * keeps the raw pointer with its own ownership flag. Dispose releases this derived view first,
 * then calls the base class's Dispose.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IFormationLinear : IFormation {
  /// <summary>
  /// HandleRef ties the raw pointer to this wrapper, so the wrapper cannot be collected while a
  /// native call is using the pointer.
  /// </summary>
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives ownership true; only swigCMemOwnDerived follows the caller's
  /// cMemoryOwn.
  /// </summary>
  internal IFormationLinear(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IFormationLinear_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IFormationLinear obj) {
    // A null wrapper maps to a zero pointer, so the native function receives a null pointer
    // instead of this line throwing.
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFormationLinear() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // A zero handle means this object is already disposed, so a second Dispose skips the delete.
      // With cMemoryOwn false the handle is only cleared.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          // The flag is cleared before the native delete, so a repeated call cannot delete the
          // same object twice.
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IFormationLinear(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual double GetAngle() {
    double ret = StorageSWIGPINVOKE.IFormationLinear_GetAngle(swigCPtr);
    // If the native call recorded an error, ret is discarded and the stored exception is thrown
    // instead.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAngle(double angle) {
    StorageSWIGPINVOKE.IFormationLinear_SetAngle(swigCPtr, angle);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int GetStepElement() {
    int ret = StorageSWIGPINVOKE.IFormationLinear_GetStepElement(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetStepElement(int stepElement) {
    StorageSWIGPINVOKE.IFormationLinear_SetStepElement(swigCPtr, stepElement);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int GetFirstElementOfFirstLaw() {
    int ret = StorageSWIGPINVOKE.IFormationLinear_GetFirstElementOfFirstLaw(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetFirstElementOfFirstLaw(int firstElementOfFirstLaw) {
    StorageSWIGPINVOKE.IFormationLinear_SetFirstElementOfFirstLaw(swigCPtr, firstElementOfFirstLaw);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int GetLastElementOfLastLaw() {
    int ret = StorageSWIGPINVOKE.IFormationLinear_GetLastElementOfLastLaw(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetLastElementOfLastLaw(int lastElementOfLastLaw) {
    StorageSWIGPINVOKE.IFormationLinear_SetLastElementOfLastLaw(swigCPtr, lastElementOfLastLaw);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetStepElementFloat() {
    double ret = StorageSWIGPINVOKE.IFormationLinear_GetStepElementFloat(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetStepElementFloat(double stepElement) {
    StorageSWIGPINVOKE.IFormationLinear_SetStepElementFloat(swigCPtr, stepElement);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
