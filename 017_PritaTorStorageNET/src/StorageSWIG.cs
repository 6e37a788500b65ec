/*
 * Exposes a native storage library to .NET as static calls, each forwarding to its matching entry
 * in StorageSWIGPINVOKE. Managed wrapper arguments are turned into native handles with getCPtr
 * before each call. Returned pointers are wrapped in new owning wrappers, or become null when
 * zero, and integer results are cast to managed enums. After each native call the shared
 * pending-exception slot is checked and, if set, its exception is thrown. The Create methods
 * produce the setups, acquisition data, custom sections and stamps that the Save overloads take.
 */
namespace PritaTor.Storage.NET {

/// <summary>
/// Stateless static facade: it holds no fields, so all state lives in the native objects behind the
/// wrappers and in the pending-exception slot of StorageSWIGPINVOKE.
/// </summary>
public class StorageSWIG {
  /// <summary>
  /// Each Get...Type method passes the wrapper's native handle, receives a plain int and casts it
  /// to the enum. C# does not validate the cast, so an int with no named member comes back as an
  /// unnamed enum value rather than an error.
  /// </summary>
  public static SpecimenType GetSpecimenType(ISpecimen arg) {
    int ret = StorageSWIGPINVOKE.GetSpecimenType(ISpecimen.getCPtr(arg));
    // Checked right after the native call and before the result is used, so a failure recorded on
    // the native side is rethrown here instead of letting a meaningless return value through.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    // Example: if the native side returns 2, the caller gets (SpecimenType)2, whichever member
    // that number is defined as.
    return (SpecimenType)ret;
  }

  public static GeometryType GetGeometryType(IGeometry arg) {
    int ret = StorageSWIGPINVOKE.GetGeometryType(IGeometry.getCPtr(arg));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (GeometryType)ret;
  }

  /// <summary>
  /// Takes an IMappingUV, yet the result is typed as SurfaceType; the cast is the only conversion
  /// done here.
  /// </summary>
  public static SurfaceType GetSurfaceType(IMappingUV arg) {
    int ret = StorageSWIGPINVOKE.GetSurfaceType(IMappingUV.getCPtr(arg));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (SurfaceType)ret;
  }

  public static ConfigurationType GetConfigType(IConfiguration config) {
    int ret = StorageSWIGPINVOKE.GetConfigType(IConfiguration.getCPtr(config));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (ConfigurationType)ret;
  }

  /// <summary>
  /// Same pattern as the other type queries; only the native entry point and target enum differ.
  /// </summary>
  public static InspectionMethodType GetInspecMethodType(IInspectionMethod inspecMethod) {
    int ret = StorageSWIGPINVOKE.GetInspecMethodType(IInspectionMethod.getCPtr(inspecMethod));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (InspectionMethodType)ret;
  }

  public static FormationType GetFormationType(IFormation formation) {
    int ret = StorageSWIGPINVOKE.GetFormationType(IFormation.getCPtr(formation));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (FormationType)ret;
  }

  public static ProbeType GetProbeType(IProbe probe) {
    int ret = StorageSWIGPINVOKE.GetProbeType(IProbe.getCPtr(probe));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (ProbeType)ret;
  }

  public static TransducerType GetTransducerType(ITransducer transdu) {
    int ret = StorageSWIGPINVOKE.GetTransducerType(ITransducer.getCPtr(transdu));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (TransducerType)ret;
  }

  public static WedgeType GetWedgeType(IWedge wedge) {
    int ret = StorageSWIGPINVOKE.GetWedgeType(IWedge.getCPtr(wedge));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (WedgeType)ret;
  }

  /// <summary>
  /// Port, probe, transducer and wedge lookups each follow the same int-to-enum path as above.
  /// </summary>
  public static PulserReceiverPortType GetPulserReceiverPortType(IPulserReceiverPort port) {
    int ret = StorageSWIGPINVOKE.GetPulserReceiverPortType(IPulserReceiverPort.getCPtr(port));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (PulserReceiverPortType)ret;
  }

  public static PatchPositionType GetPatchPositionType(IPatchPosition arg) {
    int ret = StorageSWIGPINVOKE.GetPatchPositionType(IPatchPosition.getCPtr(arg));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return (PatchPositionType)ret;
  }

  /// <summary>
  /// The two SaveSetupFile overloads map to the numbered native entries __SWIG_0 and __SWIG_1; the
  /// second also forwards the custom section collection.
  /// </summary>
  public static void SaveSetupFile(string destinationFile, ISetup setup) {
    StorageSWIGPINVOKE.SaveSetupFile__SWIG_0(destinationFile, ISetup.getCPtr(setup));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void SaveSetupFile(string destinationFile, ISetup setup, ICustomSectionCollection customSections) {
    StorageSWIGPINVOKE.SaveSetupFile__SWIG_1(destinationFile, ISetup.getCPtr(setup), ICustomSectionCollection.getCPtr(customSections));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The SaveDataFile overloads are told apart only by their parameter lists, each bound to its own
  /// numbered native entry, from __SWIG_0 up to __SWIG_7.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IAcquisitionData acquisitionData) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_0(destinationFile, IAcquisitionData.getCPtr(acquisitionData));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void SaveDataFile(string destinationFile, IAcquisitionData acquisitionData, ICustomSectionCollection customSections) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_1(destinationFile, IAcquisitionData.getCPtr(acquisitionData), ICustomSectionCollection.getCPtr(customSections));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Writes from an existing IDataFile rather than from acquisition data, for example one returned
  /// by OpenDataFile.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IDataFile dataFile) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_2(destinationFile, IDataFile.getCPtr(dataFile));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// The true flag gives the new wrapper ownership of the native object under the usual SWIG
  /// convention. A zero pointer becomes null, so callers must check for null as well as catch
  /// exceptions.
  /// </summary>
  public static ISetupFile OpenSetupFile(string sourceFile) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.OpenSetupFile(sourceFile);
    ISetupFile ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISetupFile(cPtr, true);
    // The wrapper is built before this check, so when an exception is pending the just-created
    // wrapper is never returned to the caller.
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Mirrors OpenSetupFile: zero pointer gives null, otherwise an owning IDataFile wrapper.
  /// </summary>
  public static IDataFile OpenDataFile(string sourceFile) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.OpenDataFile(sourceFile);
    IDataFile ret = (cPtr == global::System.IntPtr.Zero) ? null : new IDataFile(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds an application stamp to the acquisition-data save; combine with CreateApplicationStamp
  /// below.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IAcquisitionData acquisitionData, IApplicationStamp appStamp) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_3(destinationFile, IAcquisitionData.getCPtr(acquisitionData), IApplicationStamp.getCPtr(appStamp));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// Takes both the custom sections and the stamp and passes their handles in the order shown.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IAcquisitionData acquisitionData, ICustomSectionCollection customSections, IApplicationStamp appStamp) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_4(destinationFile, IAcquisitionData.getCPtr(acquisitionData), ICustomSectionCollection.getCPtr(customSections), IApplicationStamp.getCPtr(appStamp));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  public static void SaveDataFile(string destinationFile, IDataFile dataFile, IApplicationStamp appStamp) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_5(destinationFile, IDataFile.getCPtr(dataFile), IApplicationStamp.getCPtr(appStamp));
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// A fresh setup comes back as an owning wrapper; CreateAcquisitionData below requires one.
  /// </summary>
  public static ISetup CreateSetup() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateSetup();
    ISetup ret = (cPtr == global::System.IntPtr.Zero) ? null : new ISetup(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static ICustomSectionCollection CreateCustomSectionCollection() {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateCustomSectionCollection();
    ICustomSectionCollection ret = (cPtr == global::System.IntPtr.Zero) ? null : new ICustomSectionCollection(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Acquisition data is created from the handle of an existing setup, so the setup must be built
  /// first.
  /// </summary>
  public static IAcquisitionData CreateAcquisitionData(ISetup setup) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateAcquisitionData(ISetup.getCPtr(setup));
    IAcquisitionData ret = (cPtr == global::System.IntPtr.Zero) ? null : new IAcquisitionData(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Strings are returned by the marshalling layer directly, with no pointer or ownership step.
  /// </summary>
  public static string GetVersion() {
    string ret = StorageSWIGPINVOKE.GetVersion();
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Returns whatever flag the native side reports; its meaning is not interpreted here.
  /// </summary>
  public static bool EnableLogger() {
    bool ret = StorageSWIGPINVOKE.EnableLogger();
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Both arguments are passed as plain strings; no format check of dateTime happens in this
  /// method.
  /// </summary>
  public static IOriginalFileSource CreateOriginalFileSource(string fileName, string dateTime) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateOriginalFileSource(fileName, dateTime);
    IOriginalFileSource ret = (cPtr == global::System.IntPtr.Zero) ? null : new IOriginalFileSource(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// The three CreateApplicationStamp overloads differ only in how many optional parts they
  /// forward: file source, geo coordinate, or neither.
  /// </summary>
  public static IApplicationStamp CreateApplicationStamp(string companyName, string appName, string appVersion, IOriginalFileSource originalFileSource) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateApplicationStamp__SWIG_0(companyName, appName, appVersion, IOriginalFileSource.getCPtr(originalFileSource));
    IApplicationStamp ret = (cPtr == global::System.IntPtr.Zero) ? null : new IApplicationStamp(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  public static IApplicationStamp CreateApplicationStamp(string companyName, string appName, string appVersion) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateApplicationStamp__SWIG_1(companyName, appName, appVersion);
    IApplicationStamp ret = (cPtr == global::System.IntPtr.Zero) ? null : new IApplicationStamp(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Kept separate from GetVersion because it calls a different native entry point.
  /// </summary>
  public static string GetLibraryVersion() {
    string ret = StorageSWIGPINVOKE.GetLibraryVersion();
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Latitude and longitude are passed through as doubles with no range check on this side.
  /// </summary>
  public static IGeoCoordinate CreateGeoCoordinate(double latitude, double longitude) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateGeoCoordinate(latitude, longitude);
    IGeoCoordinate ret = (cPtr == global::System.IntPtr.Zero) ? null : new IGeoCoordinate(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Needs both an IOriginalFileSource and an IGeoCoordinate, such as from the two factories above.
  /// </summary>
  public static IApplicationStamp CreateApplicationStamp(string companyName, string appName, string appVersion, IOriginalFileSource originalFileSource, IGeoCoordinate GeoCoordinate) {
    global::System.IntPtr cPtr = StorageSWIGPINVOKE.CreateApplicationStamp__SWIG_2(companyName, appName, appVersion, IOriginalFileSource.getCPtr(originalFileSource), IGeoCoordinate.getCPtr(GeoCoordinate));
    IApplicationStamp ret = (cPtr == global::System.IntPtr.Zero) ? null : new IApplicationStamp(cPtr, true);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
    return ret;
  }

  /// <summary>
  /// Adds a file version string and a byte argument to the stamped IDataFile save; both are
  /// forwarded unchanged.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IDataFile dataFile, IApplicationStamp appStamp, string fileVersion, byte arg4) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_6(destinationFile, IDataFile.getCPtr(dataFile), IApplicationStamp.getCPtr(appStamp), fileVersion, arg4);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

  /// <summary>
  /// configCount is a ushort, so only values from 0 to 65535 can be passed.
  /// </summary>
  public static void SaveDataFile(string destinationFile, IDataFile dataFile, IApplicationStamp appStamp, string fileVersion, byte arg4, ushort configCount) {
    StorageSWIGPINVOKE.SaveDataFile__SWIG_7(destinationFile, IDataFile.getCPtr(dataFile), IApplicationStamp.getCPtr(appStamp), fileVersion, arg4, configCount);
    if (StorageSWIGPINVOKE.SWIGPendingException.Pending) throw StorageSWIGPINVOKE.SWIGPendingException.Retrieve();
  }

}

}
