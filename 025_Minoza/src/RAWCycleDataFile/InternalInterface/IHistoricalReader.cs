/*
 * Extends IStreamReader with disposal, counts of descriptors and of raw cycles written in the
 * file, and read-only descriptor access.
 */
namespace Minoza.RAWCycleDataFile.InternalInterface;

using System;
using System.Collections.Generic;
using DataComponent;
using DataComponent.RawData;

internal interface IHistoricalReader : IDisposable, IStreamReader
{
    long DescriptorCurrentCountInFile { get; }
    long RawCycleTotalCountWrittenInFile { get; }
    IReadOnlyList<IRawCycleDescriptor> GetDescriptors();
}
