/*
 * Wraps a native version object. Through StorageSWIGPINVOKE it reads the major, minor, revision
 * and build numbers and two text forms. Every getter rethrows a pending native exception after its
 * call. Dispose and the finalizer delete the native object only when this wrapper owns it.
 */
namespace PritaTor.Storage.NET {

public class ISemanticVersion : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal ISemanticVersion(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(ISemanticVersion obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~ISemanticVersion() {
    Dispose();
  }

  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_ISemanticVersion(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each part is read by its own native call returning a uint, so reading all four parts takes
  /// four calls.
  /// </summary>
  public virtual uint GetMajor() {
    uint ret = StorageSWIGPINVOKE.ISemanticVersion_GetMajor(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetMinor() {
    uint ret = StorageSWIGPINVOKE.ISemanticVersion_GetMinor(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetRevision() {
    uint ret = StorageSWIGPINVOKE.ISemanticVersion_GetRevision(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetBuild() {
    uint ret = StorageSWIGPINVOKE.ISemanticVersion_GetBuild(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// This is declared virtual rather than override, so it hides object.ToString. String conversion
  /// through an object reference, such as interpolation, does not reach this method.
  /// </summary>
  public virtual string ToString() {
    string ret = StorageSWIGPINVOKE.ISemanticVersion_ToString(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns the native wide-string form. Both text forms arrive as managed strings after
  /// marshaling.
  /// </summary>
  public virtual string ToWString() {
    string ret = StorageSWIGPINVOKE.ISemanticVersion_ToWString(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
