/*
 * Wraps a native volume position that extends IPatchPosition and exposes ultrasound position and
 * amplitude as doubles. The object holds two handles: its own typed pointer for the methods here,
 * and an upcast pointer held by the base class. Disposal releases them in that order.
 */
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

public class IVolumePosition : IPatchPosition {
  /// <summary>
  /// Hides the base class handle: this one holds the pointer typed as a volume position, and only
  /// the methods in this class use it.
  /// </summary>
  private HandleRef swigCPtr;
  /// <summary>
  /// Ownership flag for the derived pointer only; the base class keeps its own flag for the upcast
  /// pointer.
  /// </summary>
  private bool swigCMemOwnDerived;

  /// <summary>
  /// The pointer is upcast natively before it reaches IPatchPosition, and the base is always told
  /// it owns that upcast pointer, whatever cMemoryOwn says.
  /// </summary>
  internal IVolumePosition(IntPtr cPtr, bool cMemoryOwn) : base(StorageSWIGPINVOKE.IVolumePosition_SWIGSmartPtrUpcast(cPtr), true) {
    swigCMemOwnDerived = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IVolumePosition obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IVolumePosition() {
    Dispose();
  }

  public override void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnDerived) {
          swigCMemOwnDerived = false;
          StorageSWIGPINVOKE.delete_IVolumePosition(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
      // The derived handle is released first, then base.Dispose releases the base handle; calling
      // it from inside this lock keeps both steps together for this object.
      base.Dispose();
    }
  }

  public virtual double GetUltrasoundPosition() {
    double ret = StorageSWIGPINVOKE.IVolumePosition_GetUltrasoundPosition(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetUltrasoundPosition(double ultrasoundPosition) {
    StorageSWIGPINVOKE.IVolumePosition_SetUltrasoundPosition(swigCPtr, ultrasoundPosition);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public virtual double GetAmplitude() {
    double ret = StorageSWIGPINVOKE.IVolumePosition_GetAmplitude(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual void SetAmplitude(double amplitude) {
    StorageSWIGPINVOKE.IVolumePosition_SetAmplitude(swigCPtr, amplitude);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
