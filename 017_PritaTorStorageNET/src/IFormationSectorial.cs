/*
 * Wraps a native sectorial formation as a subclass of IFormation, passing each accessor to a
 * StorageSWIGPINVOKE function along with the stored handle. Angle ranges cross between the two
 * sides as IAngleRange wrappers. Getters wrap the pointer they get back, and setters unwrap the
 * argument's pointer. As with the linear formation, this class keeps its own derived pointer and
 * ownership flag next to the upcast pointer given to the base class. Dispose releases the derived
 * view before calling the base class's Dispose. After every native call, any pending native error
 * is rethrown as a managed exception.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IFormationSectorial : IFormation {
  private HandleRef swigCPtr;
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base always receives ownership true; cMemoryOwn only decides whether this class's Dispose
  /// deletes the derived native object.
  /// </summary>
  internal IFormationSectorial(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IFormationSectorial_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  /// <summary>
  /// Returns a zero handle for a null wrapper, so a native callee sees a null pointer.
  /// </summary>
  internal static HandleRef getCPtr(IFormationSectorial obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IFormationSectorial() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      // Only a live handle is released. A wrapper that has already been disposed, or was built
      // with cMemoryOwn false, skips delete_IFormationSectorial.
      if(swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          // The flag is cleared before the delete, so re-entering Dispose cannot issue a second
          // delete.
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IFormationSectorial(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      base.Dispose();
    }
  }

  public virtual IAngleRange GetAngleRefractedPrimary() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFormationSectorial_GetAngleRefractedPrimary(swigCPtr);
    // The returned range is wrapped with ownership true, so the IAngleRange deletes its native
    // object when it is disposed or finalized. A zero pointer becomes null. The wrapper is built
    // before the error check, so if the check throws, the wrapper is left to its finalizer.
    IAngleRange ret = (cPtr == IntPtr.Zero) ? null : new IAngleRange(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAngleRefractedPrimary(IAngleRange angleRefractedPrimary) {
    // IAngleRange.getCPtr turns a null argument into a zero pointer, and that pointer is passed to
    // the native setter unchanged.
    StorageSWIGPINVOKE.IFormationSectorial_SetAngleRefractedPrimary(swigCPtr, IAngleRange.getCPtr(angleRefractedPrimary));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IAngleRange GetAngleRefractedSecondary() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFormationSectorial_GetAngleRefractedSecondary(swigCPtr);
    IAngleRange ret = (cPtr == IntPtr.Zero) ? null : new IAngleRange(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAngleRefractedSecondary(IAngleRange angleRefractedSecondary) {
    StorageSWIGPINVOKE.IFormationSectorial_SetAngleRefractedSecondary(swigCPtr, IAngleRange.getCPtr(angleRefractedSecondary));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int GetFirstElementOfFirstLaw() {
    int ret = StorageSWIGPINVOKE.IFormationSectorial_GetFirstElementOfFirstLaw(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetFirstElementOfFirstLaw(int firstElementOfFirstLaw) {
    StorageSWIGPINVOKE.IFormationSectorial_SetFirstElementOfFirstLaw(swigCPtr, firstElementOfFirstLaw);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual int GetNumberOfElementSecondaryAxis() {
    int ret = StorageSWIGPINVOKE.IFormationSectorial_GetNumberOfElementSecondaryAxis(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetNumberOfElementSecondaryAxis(int numberOfElementSecondaryAxis) {
    StorageSWIGPINVOKE.IFormationSectorial_SetNumberOfElementSecondaryAxis(swigCPtr, numberOfElementSecondaryAxis);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Each call builds a new IAngleRange that owns the pointer it received, so two calls give two
  /// wrappers, each to be disposed separately.
  /// </summary>
  public virtual IAngleRange GetRefractedAngle() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFormationSectorial_GetRefractedAngle(swigCPtr);
    IAngleRange ret = (cPtr == IntPtr.Zero) ? null : new IAngleRange(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetRefractedAngle(IAngleRange refractedAngleRange) {
    StorageSWIGPINVOKE.IFormationSectorial_SetRefractedAngle(swigCPtr, IAngleRange.getCPtr(refractedAngleRange));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual IAngleRange GetSkewAngle() {
    IntPtr cPtr = StorageSWIGPINVOKE.IFormationSectorial_GetSkewAngle(swigCPtr);
    IAngleRange ret = (cPtr == IntPtr.Zero) ? null : new IAngleRange(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetSkewAngle(IAngleRange skewAngleRange) {
    StorageSWIGPINVOKE.IFormationSectorial_SetSkewAngle(swigCPtr, IAngleRange.getCPtr(skewAngleRange));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
