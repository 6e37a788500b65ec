/*
 * Read side of an X3 file: flags for which sections exist, reading of preview, setup and raw cycle
 * data by position, position bounds, descriptors, a data checksum and the HDF5 file size.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.RawData;
using Minoza.DataComponent.RawCycleStream;
using Minoza.Model.Tool;
using System;
using System.Collections.Generic;

namespace Minoza.FileAccess.X3File
{
    public interface IX3FileReader : IDisposable
    {
        string Name { get; }

        bool HasPreview { get; }
        bool HasBusinessSetup { get; }
        bool HasModelSetup { get; }
        bool HasData { get; }
        bool HasDataDescriptor { get; }

        bool IsOpen { get; }
        bool IsWritable { get; }
        void DiscardAndClose();

        X3Preview ReadPreview();
        Setup ReadSetup();
        /// <summary>
        /// The data comes back through the out parameter, and the returned PositionStatus describes
        /// the read.
        /// </summary>
        PositionStatus ReadAt(Position position, out IRawCycleData rawCycleData);
        Size GetPatchSize();
        Position GetPositionMin();
        Position GetPositionMax();
        IReadOnlyList<IRawCycleDescriptor> GetDescriptors();
        uint ComputeChecksumOnData();
        IReadOnlyList<Position> GetAllPositions();
        ulong GetHdf5FileSize();
    }
}
