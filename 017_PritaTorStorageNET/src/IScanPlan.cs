/*
 * Wraps a native scan plan. It gives access to the plan's patches, specimen, acquisition units,
 * factories, inspection methods and specimen position, and it creates plate, pipe, bar and welded
 * specimens. The other accessors and the welded creators wrap their result as owner. Methods typed
 * ISpecimen work differently: they rethrow a pending native exception first and return null for a
 * zero pointer. They then query the specimen's SpecimenType and build an IWeldedSpecimen or a
 * plain ISpecimen, both without ownership. Dispose and the finalizer delete the native plan only
 * when this wrapper owns it.
 */
namespace PritaTor.Storage.NET {

public class IScanPlan : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IScanPlan(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IScanPlan obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IScanPlan() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IScanPlan(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  public virtual IPatchCollection GetPatches() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetPatches__SWIG_0(swigCPtr);
    IPatchCollection ret = (cPtr == global::System.IntPtr.Zero) ? null : new IPatchCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The returned wrapper is not an owner, so disposing it never deletes the native specimen.
  /// </summary>
  public virtual ISpecimen GetSpecimen() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetSpecimen__SWIG_0(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    // The zero-pointer test comes before the type query, so GetSpecimenType is never called with a
    // zero handle.
    if (cPtr == global::System.IntPtr.Zero)
		  return null;
    // This temporary HandleRef carries no wrapper object because the pointer is used only for this
    // single type query.
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
    // Only weldedSpecimen gets the derived IWeldedSpecimen. Every other SpecimenType, including a
    // number outside the enum, falls back to ISpecimen.
    switch (specimenType) {
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
       default:
         return new ISpecimen(cPtr, false);
		}
  }

  public virtual IAcquisitionUnitCollection GetAcquisitionUnits() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetAcquisitionUnits__SWIG_0(swigCPtr);
    IAcquisitionUnitCollection ret = (cPtr == global::System.IntPtr.Zero) ? null : new IAcquisitionUnitCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// A plate request also goes through the type dispatch. The result is typed ISpecimen, but it is
  /// an IWeldedSpecimen whenever the native side reports weldedSpecimen.
  /// </summary>
  public virtual ISpecimen CreatePlateSpecimen(double length, double width, double thick) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreatePlateSpecimen(swigCPtr, length, width, thick);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == global::System.IntPtr.Zero)
		  return null; 
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
		switch (specimenType)
		{
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
          default:
				 return new ISpecimen(cPtr, false);
		}
  }

  /// <summary>
  /// The three CreatePipeSpecimen overloads call separate native entry points. The shorter ones
  /// drop angleRange, or both angleStart and angleRange, and pass nothing for them.
  /// </summary>
  public virtual ISpecimen CreatePipeSpecimen(double length, double diam, double thick, ScanPath scanPath, double angleStart, double angleRange) {
    // ScanPath crosses to the native side as its int value.
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreatePipeSpecimen__SWIG_0(swigCPtr, length, diam, thick, (int)scanPath, angleStart, angleRange);
	if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == global::System.IntPtr.Zero)
		  return null;
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
    switch (specimenType) {
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
       default:
         return new ISpecimen(cPtr, false);
		}
  }

  public virtual ISpecimen CreatePipeSpecimen(double length, double diam, double thick, ScanPath scanPath, double angleStart) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreatePipeSpecimen__SWIG_1(swigCPtr, length, diam, thick, (int)scanPath, angleStart);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == global::System.IntPtr.Zero)
		  return null;
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
    switch (specimenType) {
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
       default:
         return new ISpecimen(cPtr, false);
		}
  }

  public virtual ISpecimen CreatePipeSpecimen(double length, double diam, double thick, ScanPath scanPath) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreatePipeSpecimen__SWIG_2(swigCPtr, length, diam, thick, (int)scanPath);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == global::System.IntPtr.Zero)
		  return null;
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
    switch (specimenType) {
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
       default:
         return new ISpecimen(cPtr, false);
		}
  }

  /// <summary>
  /// The bar form takes no thickness; otherwise it follows the same check, null test and type
  /// dispatch as the pipe overloads.
  /// </summary>
  public virtual ISpecimen CreateBarSpecimen(double length, double diam, ScanPath scanPath) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreateBarSpecimen(swigCPtr, length, diam, (int)scanPath);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    if (cPtr == global::System.IntPtr.Zero)
		  return null;
    SpecimenType specimenType = (SpecimenType)StorageSWIGPINVOKE.GetSpecimenType
			 (new global::System.Runtime.InteropServices.HandleRef(null, cPtr));
    switch (specimenType) {
			 case SpecimenType.weldedSpecimen:
				 return new IWeldedSpecimen(cPtr, false);
       default:
         return new ISpecimen(cPtr, false);
		}
  }

  /// <summary>
  /// Unlike the ISpecimen creators, this returns an owning IWeldedSpecimen with no type query, and
  /// the wrapper is built before the pending-exception check. Disposing it calls the native delete,
  /// whereas specimens from GetSpecimen or the other creators are never deleted by their wrapper.
  /// </summary>
  public virtual IWeldedSpecimen CreateWeldedPlateSpecimen(double length, double width) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreateWeldedPlateSpecimen(swigCPtr, length, width);
    IWeldedSpecimen ret = (cPtr == global::System.IntPtr.Zero) ? null : new IWeldedSpecimen(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Like CreatePipeSpecimen, the welded pipe overloads drop angleRange and then angleStart. None
  /// of them takes a thickness.
  /// </summary>
  public virtual IWeldedSpecimen CreateWeldedPipeSpecimen(double length, double diam, ScanPath scanPath, double angleStart, double angleRange) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreateWeldedPipeSpecimen__SWIG_0(swigCPtr, length, diam, (int)scanPath, angleStart, angleRange);
    IWeldedSpecimen ret = (cPtr == global::System.IntPtr.Zero) ? null : new IWeldedSpecimen(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IWeldedSpecimen CreateWeldedPipeSpecimen(double length, double diam, ScanPath scanPath, double angleStart) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreateWeldedPipeSpecimen__SWIG_1(swigCPtr, length, diam, (int)scanPath, angleStart);
    IWeldedSpecimen ret = (cPtr == global::System.IntPtr.Zero) ? null : new IWeldedSpecimen(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IWeldedSpecimen CreateWeldedPipeSpecimen(double length, double diam, ScanPath scanPath) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_CreateWeldedPipeSpecimen__SWIG_2(swigCPtr, length, diam, (int)scanPath);
    IWeldedSpecimen ret = (cPtr == global::System.IntPtr.Zero) ? null : new IWeldedSpecimen(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Each factory and collection accessor wraps its result as owner, and a zero pointer gives null.
  /// </summary>
  public virtual IEquipmentFactory GetEquipmentFactory() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetEquipmentFactory(swigCPtr);
    IEquipmentFactory ret = (cPtr == global::System.IntPtr.Zero) ? null : new IEquipmentFactory(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IInspectionMethodFactory GetInspectionMethodFactory() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetInspectionMethodFactory(swigCPtr);
    IInspectionMethodFactory ret = (cPtr == global::System.IntPtr.Zero) ? null : new IInspectionMethodFactory(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual IInspectionMethodCollection GetInspectionMethodCollection() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetInspectionMethodCollection(swigCPtr);
    IInspectionMethodCollection ret = (cPtr == global::System.IntPtr.Zero) ? null : new IInspectionMethodCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The position comes back as an ITransformation2D that owns its pointer.
  /// </summary>
  public virtual ITransformation2D GetSpecimenPosition() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IScanPlan_GetSpecimenPosition(swigCPtr);
    ITransformation2D ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITransformation2D(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
