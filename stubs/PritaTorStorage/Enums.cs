// Stands in for the enums of the maker's native storage library that 017's files name. Only the
// members 017 names are here; the rest are cast to and from the int the stand-in library would give.
namespace PritaTor.Storage.NET {

public enum SpecimenType { weldedSpecimen }
public enum SurfaceType { plane, cylinder }
public enum GeometryType { }
public enum ConfigurationType { }
public enum InspectionMethodType { }
public enum FormationType { }
public enum ProbeType { }
public enum TransducerType { }
public enum WedgeType { }
public enum PulserReceiverPortType { }
public enum PatchPositionType { }
public enum ScanPath { }
public enum ScanType { }
public enum DataType { }
public enum FmcModeType { }
public enum UltrasoundTechnology { }
public enum WaveType { }

}
