/*
 * Wraps a native read-only total focusing method buffer and forwards each query to
 * StorageSWIGPINVOKE with the held handle. Besides the grid size in scan and index cells, it
 * reports a sample quantity and a DataType. Read returns the data for one scan/index cell pair as
 * an owning ITotalFocusingMethodData, or null for a zero pointer. After each native call, any
 * pending native exception is rethrown. Dispose and the finalizer share one path that deletes the
 * native object only when this wrapper owns it.
 */
namespace PritaTor.Storage.NET {

public class IReadOnlyTotalFocusingMethodBuffer : System.IDisposable {
  private System.Runtime.InteropServices.HandleRef swigCPtr;
  private bool swigCMemOwnBase;

  internal IReadOnlyTotalFocusingMethodBuffer(global::System.IntPtr cPtr, bool cMemoryOwn) {
    swigCMemOwnBase = cMemoryOwn;
    swigCPtr = new global::System.Runtime.InteropServices.HandleRef(this, cPtr);
  }

  internal static global::System.Runtime.InteropServices.HandleRef getCPtr(IReadOnlyTotalFocusingMethodBuffer obj) {
    return (obj == null) ? new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero) : obj.swigCPtr;
  }

  ~IReadOnlyTotalFocusingMethodBuffer() {
    Dispose();
  }

  /// <summary>
  /// Ownership is cleared before the native delete and the handle is then zeroed. A second call,
  /// including the one from the finalizer, does no native work.
  /// </summary>
  public virtual void Dispose() {
    lock(this) {
      if (swigCPtr.Handle != global::System.IntPtr.Zero) {
        if (swigCMemOwnBase) {
          swigCMemOwnBase = false;
          StorageSWIGPINVOKE.delete_IReadOnlyTotalFocusingMethodBuffer(swigCPtr);
        }
        swigCPtr = new global::System.Runtime.InteropServices.HandleRef(null, global::System.IntPtr.Zero);
      }
      global::System.GC.SuppressFinalize(this);
    }
  }

  /// <summary>
  /// Each call builds a new owning descriptor wrapper around whatever pointer the native call
  /// returns.
  /// </summary>
  public virtual ITotalFocusingMethodBufferDescriptor GetDescriptor() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_GetDescriptor(swigCPtr);
    ITotalFocusingMethodBufferDescriptor ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITotalFocusingMethodBufferDescriptor(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetScanCellQuantity() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_GetScanCellQuantity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetIndexCellQuantity() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_GetIndexCellQuantity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual uint GetSampleQuantity() {
    uint ret = StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_GetSampleQuantity(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public virtual DataType GetDataType() {
    // The native result arrives as an integer and is cast to DataType without a range check. An
    // unknown number still yields a DataType value holding that number.
    DataType ret = (DataType)StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_GetDataType(swigCPtr);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The arguments are not compared with GetScanCellQuantity or GetIndexCellQuantity before the
  /// native call. For a grid of 4 by 3 cells, the grid holds 12 cells, and a pair is sent as given.
  /// </summary>
  public virtual ITotalFocusingMethodData Read(uint scanCell, uint indexCell) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.IReadOnlyTotalFocusingMethodBuffer_Read(swigCPtr, scanCell, indexCell);
    ITotalFocusingMethodData ret = (cPtr == global::System.IntPtr.Zero) ? null : new ITotalFocusingMethodData(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

}

}
