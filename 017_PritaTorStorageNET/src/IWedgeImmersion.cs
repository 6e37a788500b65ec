/*
 * Wraps a native immersion wedge derived directly from IWedge, not from IWedgeBlock. Its material
 * velocity, angle and height methods are therefore separate from IWedgeBlock's methods of the same
 * names and call distinct native entry points. It also exposes a material name string and a roof
 * value. Every call rethrows a pending native exception before returning.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWedgeImmersion : IWedge {
  /// <summary>
  /// Hides IWedge's handle: this one holds the pointer typed as an immersion wedge for the methods
  /// below.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Governs only the derived pointer; IWedge owns the upcast pointer separately.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The base receives the natively upcast pointer with ownership always true, whatever cMemoryOwn
  /// says.
  /// </summary>
  internal IWedgeImmersion(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IWedgeImmersion_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWedgeImmersion obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWedgeImmersion() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IWedgeImmersion(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The derived handle is released first, then IWedge releases the upcast handle, both inside
      // this lock.
      base.Dispose();
    }
  }

  public virtual string GetMaterialName() {
    // PtrToStringUni copies the returned UTF-16 text into a managed string, or yields null for a
    // zero pointer.
    string ret = Marshal.PtrToStringUni(StorageSWIGPINVOKE.IWedgeImmersion_GetMaterialName(swigCPtr));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetMaterialName(string materialName) {
    StorageSWIGPINVOKE.IWedgeImmersion_SetMaterialName(swigCPtr, materialName);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetMaterialVelocity() {
    // Not shared with IWedgeBlock.GetMaterialVelocity; the two classes are sibling subclasses of
    // IWedge.
    double ret = StorageSWIGPINVOKE.IWedgeImmersion_GetMaterialVelocity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetMaterialVelocity(double materialVelocity) {
    StorageSWIGPINVOKE.IWedgeImmersion_SetMaterialVelocity(swigCPtr, materialVelocity);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetAngle() {
    double ret = StorageSWIGPINVOKE.IWedgeImmersion_GetAngle(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAngle(double angle) {
    StorageSWIGPINVOKE.IWedgeImmersion_SetAngle(swigCPtr, angle);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetRoof() {
    // The double is returned exactly as native code gives it.
    double ret = StorageSWIGPINVOKE.IWedgeImmersion_GetRoof(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetRoof(double roof) {
    StorageSWIGPINVOKE.IWedgeImmersion_SetRoof(swigCPtr, roof);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetHeight() {
    double ret = StorageSWIGPINVOKE.IWedgeImmersion_GetHeight(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetHeight(double height) {
    StorageSWIGPINVOKE.IWedgeImmersion_SetHeight(swigCPtr, height);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
