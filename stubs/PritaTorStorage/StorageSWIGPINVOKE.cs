// Stands in for StorageSWIGPINVOKE, the P/Invoke class that SWIG generates over the maker's native
// storage library "StorageSWIG" (not available). Managed, no native calls: it holds the members that
// 017's wrappers call. The data-file job is done with this project's raw cycle files (025):
// OpenDataFile opens an .nde or .odat (chosen by content) and hands back a GCHandle to it,
// SaveDataFile__SWIG_2 writes it out as an .ovd, delete_IDataFile closes it; their errors reach the
// caller through the pending exception. No other member is reached by a job, and each throws
// NotSupportedException.
namespace PritaTor.Storage.NET {

using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Minoza.DataAbstraction.RawCycleFile;
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.RAWCycleDataFile.RawCycleFile.NdeFile;
using Minoza.RAWCycleDataFile.RawCycleFile.OdatFile;
using Version = Minoza.Foundation.ExtensibleFile.Version;

internal class StorageSWIGPINVOKE {
  // Holds an error raised inside a "native" call until the wrapper checks Pending after the call.
  public class SWIGPendingException {
    [ThreadStatic] private static Exception pendingException;

    public static bool Pending { get { return pendingException != null; } }

    /// <summary>
    /// In this stub a second error set before the first is retrieved simply replaces it; SWIG's
    /// generated SWIGPendingException instead throws an ApplicationException from Set when an
    /// exception is already pending.
    /// </summary>
    public static void Set(Exception e) {
      pendingException = e;
    }

    public static Exception Retrieve() {
      Exception e = pendingException;
      pendingException = null;
      return e;
    }
  }

  private static NotSupportedException Missing() {
    return new NotSupportedException("The native storage library is not available; its managed stand-in does not provide this call.");
  }

  // An IDataFile handle is a GCHandle to the opened raw cycle file.
  private static IRawCycleFile DataFileOf(HandleRef handle) {
    return (IRawCycleFile)GCHandle.FromIntPtr(handle.Handle).Target;
  }

  private static void Close(IRawCycleFile file) {
    if (file is NdeFile nde)
      nde.Dispose();
    else
      ((OdatFile)file).Dispose();
  }

  public static IntPtr OpenDataFile(string path) {
    IRawCycleFile file = null;
    try {
      // An HDF5 file that holds an .nde's layout is read as an .nde; anything else is tried as an
      // extensible (.odat) file, which refuses a missing path or another content.
      file = PreviewNdeFile.IsValidHdf5(path) ? (IRawCycleFile)NdeFileFactory.Create(false) : new OdatFile();
      if (!file.Open(path, RawCycleStreamMode.ReadOnly, FileMode.Open, false, FileShare.Read))
        throw new InvalidDataException(path + " is not a data file");
      return GCHandle.ToIntPtr(GCHandle.Alloc(file));
    } catch (Exception e) {
      if (file != null)
        Close(file);
      SWIGPendingException.Set(e);
      return IntPtr.Zero;
    }
  }

  // Writes the .ovd: the source's placement and patch size, every position's cycle, then its
  // business and model setups.
  public static void SaveDataFile__SWIG_2(string path, HandleRef dataFile) {
    try {
      IRawCycleFile source = DataFileOf(dataFile);
      // An .ovd holds one configuration of one A-scan length (025's OvdFile): a source with
      // lengths that differ, or with no A-scan (TFM), is refused before anything is written.
      var lengths = source.GetDescriptors().SelectMany(d => d.AscanDescriptors.DiscreteMemoryZones)
        .SelectMany(z => Enumerable.Range(0, z.Count).Select(i => z[i].SampleQuantity)).Distinct().ToList();
      if (lengths.Count != 1)
        throw new NotSupportedException("An .ovd file holds A-scans of one length; the source has " +
          (lengths.Count == 0 ? "no A-scan" : "A-scans of " + string.Join(", ", lengths) + " samples") + ". Nothing was written.");
      var ovd = new OvdFile();
      ovd.Create(path, FileMode.Create, source.DataPlacement, source.GetPatchSize());
      foreach (Position position in source.GetAllPositions()) {
        if (source.ReadAt(position, out IRawCycleData cycle) == PositionStatus.PositionInUse)
          ovd.WriteAt(position, cycle);
      }
      var version = new Version();
      if (source.HasBusinessSetupSection())
        ovd.WriteBusinessSetup(source.ReadBusinessSetup(ref version), version);
      version = new Version();
      if (source.HasModelSetupSection())
        ovd.WriteModelSetup(source.ReadModelSetup(ref version), version);
      ovd.SaveAndClose();
    } catch (Exception e) {
      SWIGPendingException.Set(e);
    }
  }

  public static void delete_IDataFile(HandleRef dataFile) {
    GCHandle handle = GCHandle.FromIntPtr(dataFile.Handle);
    Close((IRawCycleFile)handle.Target);
    handle.Free();
  }

  // global functions
  public static IntPtr CreateAcquisitionData(HandleRef p0) => throw Missing();
  public static IntPtr CreateApplicationStamp__SWIG_0(string p0, string p1, string p2, HandleRef p3) => throw Missing();
  public static IntPtr CreateApplicationStamp__SWIG_1(string p0, string p1, string p2) => throw Missing();
  public static IntPtr CreateApplicationStamp__SWIG_2(string p0, string p1, string p2, HandleRef p3, HandleRef p4) => throw Missing();
  public static IntPtr CreateCustomSectionCollection() => throw Missing();
  public static IntPtr CreateGeoCoordinate(double p0, double p1) => throw Missing();
  public static IntPtr CreateOriginalFileSource(string p0, string p1) => throw Missing();
  public static IntPtr CreateSetup() => throw Missing();
  public static bool EnableLogger() => throw Missing();
  public static int GetConfigType(HandleRef p0) => throw Missing();
  public static int GetFormationType(HandleRef p0) => throw Missing();
  public static int GetGeometryType(HandleRef p0) => throw Missing();
  public static int GetInspecMethodType(HandleRef p0) => throw Missing();
  public static string GetLibraryVersion() => throw Missing();
  public static int GetPatchPositionType(HandleRef p0) => throw Missing();
  public static int GetProbeType(HandleRef p0) => throw Missing();
  public static int GetPulserReceiverPortType(HandleRef p0) => throw Missing();
  public static int GetSpecimenType(HandleRef p0) => throw Missing();
  public static int GetSurfaceType(HandleRef p0) => throw Missing();
  public static int GetTransducerType(HandleRef p0) => throw Missing();
  public static string GetVersion() => throw Missing();
  public static int GetWedgeType(HandleRef p0) => throw Missing();
  public static IntPtr OpenSetupFile(string p0) => throw Missing();
  public static void SaveDataFile__SWIG_0(string p0, HandleRef p1) => throw Missing();
  public static void SaveDataFile__SWIG_1(string p0, HandleRef p1, HandleRef p2) => throw Missing();
  public static void SaveDataFile__SWIG_3(string p0, HandleRef p1, HandleRef p2) => throw Missing();
  public static void SaveDataFile__SWIG_4(string p0, HandleRef p1, HandleRef p2, HandleRef p3) => throw Missing();
  public static void SaveDataFile__SWIG_5(string p0, HandleRef p1, HandleRef p2) => throw Missing();
  public static void SaveDataFile__SWIG_6(string p0, HandleRef p1, HandleRef p2, string p3, byte p4) => throw Missing();
  public static void SaveDataFile__SWIG_7(string p0, HandleRef p1, HandleRef p2, string p3, byte p4, ushort p5) => throw Missing();
  public static void SaveSetupFile__SWIG_0(string p0, HandleRef p1) => throw Missing();
  public static void SaveSetupFile__SWIG_1(string p0, HandleRef p1, HandleRef p2) => throw Missing();

  // IFormationLinear
  public static double IFormationLinear_GetAngle(HandleRef p0) => throw Missing();
  public static int IFormationLinear_GetFirstElementOfFirstLaw(HandleRef p0) => throw Missing();
  public static int IFormationLinear_GetLastElementOfLastLaw(HandleRef p0) => throw Missing();
  public static int IFormationLinear_GetStepElement(HandleRef p0) => throw Missing();
  public static double IFormationLinear_GetStepElementFloat(HandleRef p0) => throw Missing();
  public static IntPtr IFormationLinear_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IFormationLinear_SetAngle(HandleRef p0, double p1) => throw Missing();
  public static void IFormationLinear_SetFirstElementOfFirstLaw(HandleRef p0, int p1) => throw Missing();
  public static void IFormationLinear_SetLastElementOfLastLaw(HandleRef p0, int p1) => throw Missing();
  public static void IFormationLinear_SetStepElement(HandleRef p0, int p1) => throw Missing();
  public static void IFormationLinear_SetStepElementFloat(HandleRef p0, double p1) => throw Missing();

  // IFormationSectorial
  public static IntPtr IFormationSectorial_GetAngleRefractedPrimary(HandleRef p0) => throw Missing();
  public static IntPtr IFormationSectorial_GetAngleRefractedSecondary(HandleRef p0) => throw Missing();
  public static int IFormationSectorial_GetFirstElementOfFirstLaw(HandleRef p0) => throw Missing();
  public static int IFormationSectorial_GetNumberOfElementSecondaryAxis(HandleRef p0) => throw Missing();
  public static IntPtr IFormationSectorial_GetRefractedAngle(HandleRef p0) => throw Missing();
  public static IntPtr IFormationSectorial_GetSkewAngle(HandleRef p0) => throw Missing();
  public static IntPtr IFormationSectorial_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IFormationSectorial_SetAngleRefractedPrimary(HandleRef p0, HandleRef p1) => throw Missing();
  public static void IFormationSectorial_SetAngleRefractedSecondary(HandleRef p0, HandleRef p1) => throw Missing();
  public static void IFormationSectorial_SetFirstElementOfFirstLaw(HandleRef p0, int p1) => throw Missing();
  public static void IFormationSectorial_SetNumberOfElementSecondaryAxis(HandleRef p0, int p1) => throw Missing();
  public static void IFormationSectorial_SetRefractedAngle(HandleRef p0, HandleRef p1) => throw Missing();
  public static void IFormationSectorial_SetSkewAngle(HandleRef p0, HandleRef p1) => throw Missing();

  // IFullMatrixCaptureConfiguration
  public static void IFullMatrixCaptureConfiguration_EnableEnvelope(HandleRef p0, bool p1) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfiguration_GetDigitalBandPassFilter(HandleRef p0) => throw Missing();
  public static int IFullMatrixCaptureConfiguration_GetMode(HandleRef p0) => throw Missing();
  public static double IFullMatrixCaptureConfiguration_GetPulseWidth(HandleRef p0) => throw Missing();
  public static double IFullMatrixCaptureConfiguration_GetPulserFrequency(HandleRef p0) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfiguration_GetPulserIdentifiers(HandleRef p0) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfiguration_GetReceiverIdentifiers(HandleRef p0) => throw Missing();
  public static bool IFullMatrixCaptureConfiguration_IsEnvelopeEnabled(HandleRef p0) => throw Missing();
  public static void IFullMatrixCaptureConfiguration_SetMode(HandleRef p0, int p1) => throw Missing();
  public static void IFullMatrixCaptureConfiguration_SetPulseWidth(HandleRef p0, double p1) => throw Missing();
  public static void IFullMatrixCaptureConfiguration_SetPulserFrequency(HandleRef p0, double p1) => throw Missing();

  // IFullMatrixCaptureConfigurationCollection
  public static IntPtr IFullMatrixCaptureConfigurationCollection_Add(HandleRef p0, bool p1, double p2, double p3) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfigurationCollection_AddEx(HandleRef p0, bool p1, double p2, double p3, HandleRef p4) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfigurationCollection_AddEx2(HandleRef p0, bool p1, double p2, double p3, HandleRef p4, int p5) => throw Missing();
  public static uint IFullMatrixCaptureConfigurationCollection_GetCount(HandleRef p0) => throw Missing();
  public static IntPtr IFullMatrixCaptureConfigurationCollection_GetFullMatrixCaptureConfiguration(HandleRef p0, uint p1) => throw Missing();
  public static void IFullMatrixCaptureConfigurationCollection_Remove(HandleRef p0, uint p1) => throw Missing();

  // IGate
  public static void IGate_Enable(HandleRef p0, bool p1) => throw Missing();
  public static bool IGate_GetAbsoluteMode(HandleRef p0) => throw Missing();
  public static double IGate_GetLength(HandleRef p0) => throw Missing();
  public static string IGate_GetName(HandleRef p0) => throw Missing();
  public static double IGate_GetStart(HandleRef p0) => throw Missing();
  public static int IGate_GetThreshold(HandleRef p0) => throw Missing();
  public static void IGate_InCycleData(HandleRef p0, bool p1) => throw Missing();
  public static bool IGate_IsEnabled(HandleRef p0) => throw Missing();
  public static bool IGate_IsInCycleData(HandleRef p0) => throw Missing();
  public static IntPtr IGate_SetAbsoluteMode(HandleRef p0, bool p1) => throw Missing();
  public static IntPtr IGate_SetLength(HandleRef p0, double p1) => throw Missing();
  public static IntPtr IGate_SetStart(HandleRef p0, double p1) => throw Missing();
  public static IntPtr IGate_SetThreshold(HandleRef p0, int p1) => throw Missing();

  // IGateCollection
  public static IntPtr IGateCollection_FindByName(HandleRef p0, string p1) => throw Missing();
  public static uint IGateCollection_GetCount(HandleRef p0) => throw Missing();
  public static IntPtr IGateCollection_GetGate(HandleRef p0, uint p1) => throw Missing();

  // IOverlay
  public static IntPtr IOverlay_GetCircles(HandleRef p0) => throw Missing();
  public static IntPtr IOverlay_GetLocalScale(HandleRef p0) => throw Missing();
  public static IntPtr IOverlay_GetLocalTranslation(HandleRef p0) => throw Missing();
  public static double IOverlay_GetRotation(HandleRef p0) => throw Missing();
  public static double IOverlay_GetScale(HandleRef p0) => throw Missing();
  public static IntPtr IOverlay_GetSegments(HandleRef p0) => throw Missing();
  public static double IOverlay_GetThickness(HandleRef p0) => throw Missing();
  public static IntPtr IOverlay_GetTranslation(HandleRef p0) => throw Missing();
  public static double IOverlay_GetWidth(HandleRef p0) => throw Missing();
  public static void IOverlay_SetRotation(HandleRef p0, double p1) => throw Missing();
  public static void IOverlay_SetScale(HandleRef p0, double p1) => throw Missing();
  public static void IOverlay_SetThickness(HandleRef p0, double p1) => throw Missing();
  public static void IOverlay_SetWidth(HandleRef p0, double p1) => throw Missing();

  // IPalette
  public static IntPtr IPalette_GetColors__SWIG_0(HandleRef p0) => throw Missing();
  public static string IPalette_GetName(HandleRef p0) => throw Missing();
  public static IntPtr IPalette_GetSpecialColors__SWIG_0(HandleRef p0) => throw Missing();

  // IPaletteCollection
  public static IntPtr IPaletteCollection_Add(HandleRef p0, string p1) => throw Missing();
  public static uint IPaletteCollection_GetCount(HandleRef p0) => throw Missing();
  public static IntPtr IPaletteCollection_GetPalette__SWIG_0(HandleRef p0, uint p1) => throw Missing();
  public static void IPaletteCollection_Remove(HandleRef p0, uint p1) => throw Missing();

  // IPatch
  public static IntPtr IPatch_GetIndexAxis__SWIG_0(HandleRef p0) => throw Missing();
  public static IntPtr IPatch_GetScanAxis__SWIG_0(HandleRef p0) => throw Missing();
  public static int IPatch_GetScanType(HandleRef p0) => throw Missing();
  public static IntPtr IPatch_GetSurface(HandleRef p0) => throw Missing();
  public static void IPatch_SetScanType(HandleRef p0, int p1) => throw Missing();

  // IPatchCollection
  public static uint IPatchCollection_GetCount(HandleRef p0) => throw Missing();
  public static IntPtr IPatchCollection_GetPatch__SWIG_0(HandleRef p0, uint p1) => throw Missing();

  // IPatchPosition
  public static uint IPatchPosition_GetIndexPosition(HandleRef p0) => throw Missing();
  public static uint IPatchPosition_GetScanPosition(HandleRef p0) => throw Missing();
  public static void IPatchPosition_SetIndexPosition(HandleRef p0, uint p1) => throw Missing();
  public static void IPatchPosition_SetScanPosition(HandleRef p0, uint p1) => throw Missing();

  // IReadOnlyCscanBuffer
  public static IntPtr IReadOnlyCscanBuffer_GetDescriptor(HandleRef p0) => throw Missing();
  public static uint IReadOnlyCscanBuffer_GetIndexCellQuantity(HandleRef p0) => throw Missing();
  public static uint IReadOnlyCscanBuffer_GetScanCellQuantity(HandleRef p0) => throw Missing();
  public static IntPtr IReadOnlyCscanBuffer_Read(HandleRef p0, uint p1, uint p2) => throw Missing();

  // IReadOnlyCscanBufferCollection
  public static IntPtr IReadOnlyCscanBufferCollection_GetBuffer(HandleRef p0, uint p1) => throw Missing();
  public static uint IReadOnlyCscanBufferCollection_GetCount(HandleRef p0) => throw Missing();

  // IReadOnlyTotalFocusingMethodBuffer
  public static int IReadOnlyTotalFocusingMethodBuffer_GetDataType(HandleRef p0) => throw Missing();
  public static IntPtr IReadOnlyTotalFocusingMethodBuffer_GetDescriptor(HandleRef p0) => throw Missing();
  public static uint IReadOnlyTotalFocusingMethodBuffer_GetIndexCellQuantity(HandleRef p0) => throw Missing();
  public static uint IReadOnlyTotalFocusingMethodBuffer_GetSampleQuantity(HandleRef p0) => throw Missing();
  public static uint IReadOnlyTotalFocusingMethodBuffer_GetScanCellQuantity(HandleRef p0) => throw Missing();
  public static IntPtr IReadOnlyTotalFocusingMethodBuffer_Read(HandleRef p0, uint p1, uint p2) => throw Missing();

  // IScanPlan
  public static IntPtr IScanPlan_CreateBarSpecimen(HandleRef p0, double p1, double p2, int p3) => throw Missing();
  public static IntPtr IScanPlan_CreatePipeSpecimen__SWIG_0(HandleRef p0, double p1, double p2, double p3, int p4, double p5, double p6) => throw Missing();
  public static IntPtr IScanPlan_CreatePipeSpecimen__SWIG_1(HandleRef p0, double p1, double p2, double p3, int p4, double p5) => throw Missing();
  public static IntPtr IScanPlan_CreatePipeSpecimen__SWIG_2(HandleRef p0, double p1, double p2, double p3, int p4) => throw Missing();
  public static IntPtr IScanPlan_CreatePlateSpecimen(HandleRef p0, double p1, double p2, double p3) => throw Missing();
  public static IntPtr IScanPlan_CreateWeldedPipeSpecimen__SWIG_0(HandleRef p0, double p1, double p2, int p3, double p4, double p5) => throw Missing();
  public static IntPtr IScanPlan_CreateWeldedPipeSpecimen__SWIG_1(HandleRef p0, double p1, double p2, int p3, double p4) => throw Missing();
  public static IntPtr IScanPlan_CreateWeldedPipeSpecimen__SWIG_2(HandleRef p0, double p1, double p2, int p3) => throw Missing();
  public static IntPtr IScanPlan_CreateWeldedPlateSpecimen(HandleRef p0, double p1, double p2) => throw Missing();
  public static IntPtr IScanPlan_GetAcquisitionUnits__SWIG_0(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetEquipmentFactory(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetInspectionMethodCollection(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetInspectionMethodFactory(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetPatches__SWIG_0(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetSpecimenPosition(HandleRef p0) => throw Missing();
  public static IntPtr IScanPlan_GetSpecimen__SWIG_0(HandleRef p0) => throw Missing();

  // ISegment
  public static IntPtr ISegment_GetFirstPoint(HandleRef p0) => throw Missing();
  public static IntPtr ISegment_GetSecondPoint(HandleRef p0) => throw Missing();

  // ISegmentCollection
  public static IntPtr ISegmentCollection_Add(HandleRef p0) => throw Missing();
  public static uint ISegmentCollection_GetCount(HandleRef p0) => throw Missing();
  public static IntPtr ISegmentCollection_GetSegment__SWIG_0(HandleRef p0, uint p1) => throw Missing();
  public static void ISegmentCollection_Remove(HandleRef p0, uint p1) => throw Missing();

  // ISemanticVersion
  public static uint ISemanticVersion_GetBuild(HandleRef p0) => throw Missing();
  public static uint ISemanticVersion_GetMajor(HandleRef p0) => throw Missing();
  public static uint ISemanticVersion_GetMinor(HandleRef p0) => throw Missing();
  public static uint ISemanticVersion_GetRevision(HandleRef p0) => throw Missing();
  public static string ISemanticVersion_ToString(HandleRef p0) => throw Missing();
  public static string ISemanticVersion_ToWString(HandleRef p0) => throw Missing();

  // IUltrasoundConfiguration
  public static IntPtr IUltrasoundConfiguration_GetDigitizerTechnology(HandleRef p0, int p1) => throw Missing();
  public static IntPtr IUltrasoundConfiguration_GetFiringBeamSetCollection(HandleRef p0) => throw Missing();
  public static int IUltrasoundConfiguration_GetRecurrenceMode(HandleRef p0) => throw Missing();
  public static bool IUltrasoundConfiguration_IsTechnologySupported(HandleRef p0, int p1) => throw Missing();
  public static void IUltrasoundConfiguration_SetRecurrenceMode(HandleRef p0, int p1) => throw Missing();

  // IUltrasoundDigitizerConfiguration
  public static IntPtr IUltrasoundDigitizerConfiguration_GetDigitizerTechnologyConfiguration(HandleRef p0, int p1) => throw Missing();
  public static int IUltrasoundDigitizerConfiguration_GetRecurrenceMode(HandleRef p0) => throw Missing();
  public static bool IUltrasoundDigitizerConfiguration_IsTechnologySupported(HandleRef p0, int p1) => throw Missing();
  public static void IUltrasoundDigitizerConfiguration_SetRecurrenceMode(HandleRef p0, int p1) => throw Missing();

  // IViewProperties
  public static IntPtr IViewProperties_GetOverlay__SWIG_0(HandleRef p0) => throw Missing();
  public static IntPtr IViewProperties_GetPalettes__SWIG_0(HandleRef p0) => throw Missing();

  // IVolumePosition
  public static double IVolumePosition_GetAmplitude(HandleRef p0) => throw Missing();
  public static double IVolumePosition_GetUltrasoundPosition(HandleRef p0) => throw Missing();
  public static IntPtr IVolumePosition_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IVolumePosition_SetAmplitude(HandleRef p0, double p1) => throw Missing();
  public static void IVolumePosition_SetUltrasoundPosition(HandleRef p0, double p1) => throw Missing();

  // IWaveTypeCollection
  public static void IWaveTypeCollection_Add(HandleRef p0, int p1) => throw Missing();
  public static uint IWaveTypeCollection_GetCount(HandleRef p0) => throw Missing();
  public static int IWaveTypeCollection_GetWaveType(HandleRef p0, uint p1) => throw Missing();
  public static void IWaveTypeCollection_Remove(HandleRef p0, uint p1) => throw Missing();

  // IWedgeBlock
  public static double IWedgeBlock_GetAngle(HandleRef p0) => throw Missing();
  public static double IWedgeBlock_GetHeight(HandleRef p0) => throw Missing();
  public static double IWedgeBlock_GetLength(HandleRef p0) => throw Missing();
  public static double IWedgeBlock_GetMaterialVelocity(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeBlock_GetModel(HandleRef p0) => throw Missing();
  public static double IWedgeBlock_GetWidth(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeBlock_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IWedgeBlock_SetAngle(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeBlock_SetHeight(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeBlock_SetLength(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeBlock_SetMaterialVelocity(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeBlock_SetModel(HandleRef p0, string p1) => throw Missing();
  public static void IWedgeBlock_SetWidth(HandleRef p0, double p1) => throw Missing();

  // IWedgeConventional
  public static double IWedgeConventional_GetExitPoint(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeConventional_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IWedgeConventional_SetExitPoint(HandleRef p0, double p1) => throw Missing();

  // IWedgeDualRectangularArray
  public static double IWedgeDualRectangularArray_GetSquintAngle(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeDualRectangularArray_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IWedgeDualRectangularArray_SetSquintAngle(HandleRef p0, double p1) => throw Missing();

  // IWedgeImmersion
  public static double IWedgeImmersion_GetAngle(HandleRef p0) => throw Missing();
  public static double IWedgeImmersion_GetHeight(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeImmersion_GetMaterialName(HandleRef p0) => throw Missing();
  public static double IWedgeImmersion_GetMaterialVelocity(HandleRef p0) => throw Missing();
  public static double IWedgeImmersion_GetRoof(HandleRef p0) => throw Missing();
  public static IntPtr IWedgeImmersion_SWIGSmartPtrUpcast(IntPtr p0) => throw Missing();
  public static void IWedgeImmersion_SetAngle(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeImmersion_SetHeight(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeImmersion_SetMaterialName(HandleRef p0, string p1) => throw Missing();
  public static void IWedgeImmersion_SetMaterialVelocity(HandleRef p0, double p1) => throw Missing();
  public static void IWedgeImmersion_SetRoof(HandleRef p0, double p1) => throw Missing();

  // lifetime (new_/delete_)
  public static void delete_IFormationLinear(HandleRef p0) => throw Missing();
  public static void delete_IFormationSectorial(HandleRef p0) => throw Missing();
  public static void delete_IFullMatrixCaptureConfiguration(HandleRef p0) => throw Missing();
  public static void delete_IFullMatrixCaptureConfigurationCollection(HandleRef p0) => throw Missing();
  public static void delete_IGate(HandleRef p0) => throw Missing();
  public static void delete_IGateCollection(HandleRef p0) => throw Missing();
  public static void delete_IOverlay(HandleRef p0) => throw Missing();
  public static void delete_IPalette(HandleRef p0) => throw Missing();
  public static void delete_IPaletteCollection(HandleRef p0) => throw Missing();
  public static void delete_IPatch(HandleRef p0) => throw Missing();
  public static void delete_IPatchCollection(HandleRef p0) => throw Missing();
  public static void delete_IPatchPosition(HandleRef p0) => throw Missing();
  public static void delete_IReadOnlyCscanBuffer(HandleRef p0) => throw Missing();
  public static void delete_IReadOnlyCscanBufferCollection(HandleRef p0) => throw Missing();
  public static void delete_IReadOnlyTotalFocusingMethodBuffer(HandleRef p0) => throw Missing();
  public static void delete_IScanPlan(HandleRef p0) => throw Missing();
  public static void delete_ISegment(HandleRef p0) => throw Missing();
  public static void delete_ISegmentCollection(HandleRef p0) => throw Missing();
  public static void delete_ISemanticVersion(HandleRef p0) => throw Missing();
  public static void delete_IUltrasoundConfiguration(HandleRef p0) => throw Missing();
  public static void delete_IUltrasoundDigitizerConfiguration(HandleRef p0) => throw Missing();
  public static void delete_IViewProperties(HandleRef p0) => throw Missing();
  public static void delete_IVolumePosition(HandleRef p0) => throw Missing();
  public static void delete_IWaveTypeCollection(HandleRef p0) => throw Missing();
  public static void delete_IWedge(HandleRef p0) => throw Missing();
  public static void delete_IWedgeBlock(HandleRef p0) => throw Missing();
  public static void delete_IWedgeConventional(HandleRef p0) => throw Missing();
  public static void delete_IWedgeDualRectangularArray(HandleRef p0) => throw Missing();
  public static void delete_IWedgeImmersion(HandleRef p0) => throw Missing();
  public static IntPtr new_IWedge() => throw Missing();
}

}
