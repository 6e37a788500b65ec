/*
 * Copies acquisition data from a legacy raw file into an X3 file, laid out by the given Setup. The
 * patch size comes first from the data area's scan range, with an index axis only for the blade-4
 * data type. ConversionTools then opens the source, and a RawCycleDataImpl descriptor is sized
 * from the context count of the first device's first context group. Each line read is written at
 * its bin position or appended. ConversionTools is called with no handle, so it keeps the open
 * source as shared state between the open, read and close calls made here in that order.
 */
using System;
using Minoza.DataLayerToolbox.RAWCycleData.File;

using Minoza.Model.Setup;
using Minoza.Model.Tool;
using Minoza.BusinessCore.Model;

using Minoza.DataComponent;
using Minoza.DataComponent.RawCycleStream;
using Minoza.FileAccess.X3File;

namespace LegacyFileAdapter
{
    public class X3FileWriter
    {
        public static void WriteData(string sourceFileName, X3File destinationX3File, Setup setup)
        {
            var scan = setup.Business.DataAreaSetup;
            // Scan points include both ends, e.g. start 0, end 10, resolution 0.5 gives 20 + 1 =
            // 21 cells; the quotient is rounded before the cast.
            var scanSize = (long)Math.Round((scan.ScanEnd - scan.ScanStart)/scan.ScanResolution) + 1;

            var deviceSetup = setup.Business.DeviceSetups[0];
            uint numberOfContexts = (uint)deviceSetup.ContextGroupSetups[0].ContextSetups.Count;
            
            var merlinDataType = setup.Business.GetMerlinDataType();
            if (merlinDataType == MinozaConstants.BusinessMerlinDataTypes.eFORMAT_BLADE_4)
            {
                // For example, start 0, end 4, resolution 1 gives 4 / 1 + 1 = 5 rows on the second
                // patch axis.
                var index = scan.IndexEnd - scan.IndexStart;
                // Same inclusive count as the scan axis, here rounded after the one is added.
                index = index / scan.IndexResolution + 1;
                var indexSize = (long)Math.Round(index);
                destinationX3File.SetPatchSize(new Size(scanSize, indexSize));
            }
            else
            {
                destinationX3File.SetPatchSize(new Size(scanSize));
            }

            // The display's percentage mode is passed along when the source is opened; every later
            // ConversionTools call reads from this source until CloseRawData.
            ConversionTools.OpenRawData(ConversionTools.ToWString(sourceFileName), setup.Model.GeneralDisplay.PercentageMode);

            
            
            var descriptor = new RawCycleDataImpl();
            var dimension = (uint)ConversionTools.getDataDimension();
            // The returned length sets the descriptor's context dimension before the count vectors
            // and per-context amplitude buffers are allocated.
            uint len = ConversionTools.InitRawCycleData(descriptor, dimension, numberOfContexts, merlinDataType);
            descriptor.UseContextDimension(len);
            descriptor.AllocateAcquiredChannelCountVector();
            descriptor.AllocateReflectorCountVector();
            // One reflector amplitude buffer for each context, indices 0 to numberOfContexts - 1.
            for (uint iAcquisition = 0; iAcquisition < numberOfContexts; iAcquisition++)
                descriptor.AllocateReflectorAmplitudes(iAcquisition);
            descriptor.PreAllocateMemory(descriptor.Descriptor);


            
            // The data dimension decides how each line is placed: two gives a 2D bin position, one
            // a 1D bin position, any other value appends in reading order.
            long numberOfDimensions = dimension;
            // The end check follows each write, so the first line is read and written before any
            // end test.
            do
            {
                // The same descriptor is refilled for every line, and its channel and reflector
                // counts are read after the line itself.
                ConversionTools.ReadNextLine(descriptor);
                ConversionTools.ReadNbAcquiredChannels(descriptor);
                ConversionTools.ReadNbReflectors(descriptor);
                
                if (numberOfDimensions == 2)
                {
                    // Both bin indices come from the line just read, axis 0 first, and are passed
                    // to Position in that order.
                    int firstDimPosition = ConversionTools.GetDimensionPosition(descriptor, 0);
                    int secondDimPosition = ConversionTools.GetDimensionPosition(descriptor, 1);
                    Position position = new Position(firstDimPosition, secondDimPosition, PositionUnitType.PositionIndex);
                    destinationX3File.WriteAt(position,descriptor);
                }
                else if (numberOfDimensions == 1)
                {
                    int firstDimPosition = ConversionTools.GetDimensionPosition(descriptor, 0);
                    Position position = new Position(firstDimPosition, PositionUnitType.PositionIndex);
                    destinationX3File.WriteAt(position,descriptor);
                }
                else
                {
                    destinationX3File.WriteNext(descriptor);
                }
            } while (!ConversionTools.IsTheEndOfTheFile());
            // Closes the source opened above once the last line has been written.
            ConversionTools.CloseRawData();
        }
    }
}
