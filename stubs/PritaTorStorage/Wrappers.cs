// Stands in for the SWIG-generated wrapper classes of the maker's native storage library that 017's
// files name but the tree does not hold. Only what 017 uses: the (IntPtr, bool) constructor,
// getCPtr where a wrapper is passed to a native call, Dispose, and the base classes 017 relies on.
// The only object the stand-in library hands out is an opened data file: IDataFile's Dispose closes
// it through delete_IDataFile; the other wrappers' Dispose only drops the handle.
namespace PritaTor.Storage.NET {

using System;
using System.Runtime.InteropServices;

/// <summary>An opened data file; 013 disposes it with a using block.</summary>
public class IDataFile : IDisposable {
  private HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IDataFile(IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new HandleRef(this, cPtr);
  }

  internal static HandleRef getCPtr(IDataFile obj) {
    return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr;
  }

  ~IDataFile() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IDataFile(swigCPtr);
        }
        swigCPtr = new HandleRef(null, IntPtr.Zero);
      }
      GC.SuppressFinalize(this);
    }
  }
}

public class IAcquisitionData : IDisposable {
  private HandleRef swigCPtr;
  /// <summary>
  /// The cMemoryOwn argument is ignored here and in the other wrappers below IDataFile, and none of
  /// them has a finalizer, so no native object is ever freed through them. SWIG-generated proxies
  /// instead keep the ownership flag, free the native object in Dispose when they own it, and add a
  /// finalizer that calls Dispose.
  /// </summary>
  internal IAcquisitionData(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IAcquisitionData obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IAcquisitionUnitCollection : IDisposable {
  private HandleRef swigCPtr;
  internal IAcquisitionUnitCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IAdjustedParameterCollection : IDisposable {
  private HandleRef swigCPtr;
  internal IAdjustedParameterCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IAngleRange : IDisposable {
  private HandleRef swigCPtr;
  internal IAngleRange(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IAngleRange obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IApplicationStamp : IDisposable {
  private HandleRef swigCPtr;
  internal IApplicationStamp(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IApplicationStamp obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IAxis : IDisposable {
  private HandleRef swigCPtr;
  internal IAxis(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ICircleCollection : IDisposable {
  private HandleRef swigCPtr;
  internal ICircleCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IColors : IDisposable {
  private HandleRef swigCPtr;
  internal IColors(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IConfiguration : IDisposable {
  private HandleRef swigCPtr;
  internal IConfiguration(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IConfiguration obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ICscanBufferDescriptor : IDisposable {
  private HandleRef swigCPtr;
  internal ICscanBufferDescriptor(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ICscanData : IDisposable {
  private HandleRef swigCPtr;
  internal ICscanData(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ICustomSectionCollection : IDisposable {
  private HandleRef swigCPtr;
  internal ICustomSectionCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(ICustomSectionCollection obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IDigitalBandPassFilter : IDisposable {
  private HandleRef swigCPtr;
  internal IDigitalBandPassFilter(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IDigitalBandPassFilter obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IDigitizerTechnology : IDisposable {
  private HandleRef swigCPtr;
  internal IDigitizerTechnology(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IDigitizerTechnologyConfiguration : IDisposable {
  private HandleRef swigCPtr;
  internal IDigitizerTechnologyConfiguration(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IEquipmentFactory : IDisposable {
  private HandleRef swigCPtr;
  internal IEquipmentFactory(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IFiringBeamSetCollection : IDisposable {
  private HandleRef swigCPtr;
  internal IFiringBeamSetCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IFormation : IDisposable {
  private HandleRef swigCPtr;
  internal IFormation(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IFormation obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IGeoCoordinate : IDisposable {
  private HandleRef swigCPtr;
  internal IGeoCoordinate(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IGeoCoordinate obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IGeometry : IDisposable {
  private HandleRef swigCPtr;
  internal IGeometry(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IGeometry obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IIdentifierCollection : IDisposable {
  private HandleRef swigCPtr;
  internal IIdentifierCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IInspectionMethod : IDisposable {
  private HandleRef swigCPtr;
  internal IInspectionMethod(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IInspectionMethod obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IInspectionMethodCollection : IDisposable {
  private HandleRef swigCPtr;
  internal IInspectionMethodCollection(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IInspectionMethodFactory : IDisposable {
  private HandleRef swigCPtr;
  internal IInspectionMethodFactory(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IMappingUV : IDisposable {
  private HandleRef swigCPtr;
  internal IMappingUV(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IMappingUV obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IOriginalFileSource : IDisposable {
  private HandleRef swigCPtr;
  internal IOriginalFileSource(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IOriginalFileSource obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IPoint : IDisposable {
  private HandleRef swigCPtr;
  internal IPoint(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IProbe : IDisposable {
  private HandleRef swigCPtr;
  internal IProbe(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IProbe obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class IPulserReceiverPort : IDisposable {
  private HandleRef swigCPtr;
  internal IPulserReceiverPort(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(IPulserReceiverPort obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ISetup : IDisposable {
  private HandleRef swigCPtr;
  internal ISetup(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(ISetup obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ISetupFile : IDisposable {
  private HandleRef swigCPtr;
  internal ISetupFile(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ISpecimen : IDisposable {
  private HandleRef swigCPtr;
  internal ISpecimen(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(ISpecimen obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ITotalFocusingMethodBufferDescriptor : IDisposable {
  private HandleRef swigCPtr;
  internal ITotalFocusingMethodBufferDescriptor(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ITotalFocusingMethodData : IDisposable {
  private HandleRef swigCPtr;
  internal ITotalFocusingMethodData(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ITransducer : IDisposable {
  private HandleRef swigCPtr;
  internal ITransducer(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  internal static HandleRef getCPtr(ITransducer obj) { return (obj == null) ? new HandleRef(null, IntPtr.Zero) : obj.swigCPtr; }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ITransformation2D : IDisposable {
  private HandleRef swigCPtr;
  internal ITransformation2D(IntPtr cPtr, bool cMemoryOwn) { swigCPtr = new HandleRef(this, cPtr); }
  public virtual void Dispose() { swigCPtr = new HandleRef(null, IntPtr.Zero); }
}

public class ICylinderSurface : IMappingUV {
  internal ICylinderSurface(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
}

public class IPlaneSurface : IMappingUV {
  internal IPlaneSurface(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
}

public class IWedgeRectangularArray : IWedge {
  internal IWedgeRectangularArray(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
}

public class IWeldedSpecimen : ISpecimen {
  internal IWeldedSpecimen(IntPtr cPtr, bool cMemoryOwn) : base(cPtr, cMemoryOwn) { }
}

}
