/*
 * Wraps a native block wedge derived from IWedge and keeps its own typed handle alongside the base
 * class's upcast handle. The model is exchanged as a string. Length, width, height, angle and
 * material velocity each have a getter and setter pair carrying a double. Every call rethrows a
 * pending native exception before returning.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IWedgeBlock : IWedge {
  /// <summary>
  /// Hides IWedge's handle: this one keeps the pointer typed as a block wedge for the calls below,
  /// while the base holds the upcast pointer.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Covers only the derived pointer; IWedge keeps a separate flag for the upcast pointer.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The upcast pointer is handed to IWedge with ownership always set to true, while cMemoryOwn
  /// governs only the derived pointer held here.
  /// </summary>
  internal IWedgeBlock(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IWedgeBlock_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IWedgeBlock obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IWedgeBlock() {
    Dispose();
  }

  /// <summary>
  /// Overrides IWedge.Dispose so that both handles are released, whether Dispose is called on an
  /// IWedge reference or runs from the finalizer.
  /// </summary>
  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IWedgeBlock(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The derived handle is released before the base handle, under this object's lock.
      base.Dispose();
    }
  }

  public virtual string GetModel() {
    // PtrToStringUni copies the UTF-16 text behind the returned pointer into a managed string and
    // yields null when the pointer is zero.
    string ret = Marshal.PtrToStringUni(StorageSWIGPINVOKE.IWedgeBlock_GetModel(swigCPtr));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetModel(string model) {
    StorageSWIGPINVOKE.IWedgeBlock_SetModel(swigCPtr, model);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetLength() {
    // The double is returned as given by native code, with no unit conversion in this wrapper.
    double ret = StorageSWIGPINVOKE.IWedgeBlock_GetLength(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetLength(double length) {
    // The value is passed through unchecked; any validation, such as rejecting negative lengths,
    // is not done here.
    StorageSWIGPINVOKE.IWedgeBlock_SetLength(swigCPtr, length);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetWidth() {
    double ret = StorageSWIGPINVOKE.IWedgeBlock_GetWidth(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetWidth(double width) {
    StorageSWIGPINVOKE.IWedgeBlock_SetWidth(swigCPtr, width);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetHeight() {
    double ret = StorageSWIGPINVOKE.IWedgeBlock_GetHeight(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetHeight(double height) {
    StorageSWIGPINVOKE.IWedgeBlock_SetHeight(swigCPtr, height);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetAngle() {
    // This angle belongs to the block wedge; IWedgeImmersion has its own GetAngle that calls a
    // different native entry point.
    double ret = StorageSWIGPINVOKE.IWedgeBlock_GetAngle(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAngle(double angle) {
    StorageSWIGPINVOKE.IWedgeBlock_SetAngle(swigCPtr, angle);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetMaterialVelocity() {
    double ret = StorageSWIGPINVOKE.IWedgeBlock_GetMaterialVelocity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetMaterialVelocity(double materialVelocity) {
    StorageSWIGPINVOKE.IWedgeBlock_SetMaterialVelocity(swigCPtr, materialVelocity);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
