// Stand-in for the maker's native legacy file reader (ConversionTools): it decodes the setups
// (.ops/.ous) and the scan data (.opd) of the older instrument generation. Those formats are not
// known here, so the stand-in reads no file: opening one throws a ConversionException whose code
// tells a missing file (FileNotFound) from one it cannot read (UnsupportedFile).
using System;
using System.IO;
using Minoza.BusinessCore.Model;
using Minoza.DataLayerToolbox.RAWCycleData.File;
using Minoza.Model.File;

/// <summary>
/// Raised by the legacy reader when a file cannot be converted; the code says why.
/// </summary>
public class ConversionException : Exception
{
    private readonly LegacyConversionErrorCode _errorCode;

    public ConversionException(LegacyConversionErrorCode errorCode, string message)
        : base(message)
    {
        _errorCode = errorCode;
    }

    public LegacyConversionErrorCode GetErrorCode()
    {
        return _errorCode;
    }

    /// <summary>
    /// The error of a legacy file the reader cannot decode: missing, or of a format it does not
    /// know (every existing file, for this stand-in).
    /// </summary>
    internal static ConversionException CannotRead(string fileName)
    {
        if (!File.Exists(fileName))
            return new ConversionException(LegacyConversionErrorCode.FileNotFound, "Legacy file not found: " + fileName);
        return new ConversionException(LegacyConversionErrorCode.UnsupportedFile, "Legacy file format not supported: " + fileName);
    }
}

/// <summary>
/// The legacy reader's entry points: a setup file is opened whole, a data file line by line.
/// </summary>
public static class ConversionTools
{
    private const string NoDataFileOpen = "No legacy data file is open.";

    public static string ToWString(string value)
    {
        return value;
    }

    public static LegacySetupFile OpenSetup(string fileName, bool isCalibrationNeeded)
    {
        return new LegacySetupFile(fileName);
    }

    public static void OpenRawData(string fileName, double percentageMode)
    {
        throw ConversionException.CannotRead(fileName);
    }

    public static int getDataDimension()
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static uint InitRawCycleData(RawCycleDataImpl rawCycleData, uint dimension, uint numberOfContexts, MinozaConstants.BusinessMerlinDataTypes merlinDataType)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void ReadNextLine(RawCycleDataImpl rawCycleData)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void ReadNbAcquiredChannels(RawCycleDataImpl rawCycleData)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void ReadNbReflectors(RawCycleDataImpl rawCycleData)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static int GetDimensionPosition(RawCycleDataImpl rawCycleData, int dimension)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static bool IsTheEndOfTheFile()
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    /// <summary>
    /// Nothing is ever open, so there is nothing to close.
    /// </summary>
    public static void CloseRawData()
    {
    }
}

/// <summary>
/// The reader's legacy parts of a raw cycle (acquired channel counts, reflectors), sized from the
/// open data file.
/// </summary>
public static class LegacyRawCycleData
{
    private const string NoDataFileOpen = "No legacy data file is open.";

    public static void UseContextDimension(this RawCycleDataImpl rawCycleData, uint length)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void AllocateAcquiredChannelCountVector(this RawCycleDataImpl rawCycleData)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void AllocateReflectorCountVector(this RawCycleDataImpl rawCycleData)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }

    public static void AllocateReflectorAmplitudes(this RawCycleDataImpl rawCycleData, uint acquisition)
    {
        throw new InvalidOperationException(NoDataFileOpen);
    }
}
