/*
 * Describes a B-scan GPU data request. ContextGroupId doubles as GroupDataID, and the data type is
 * fixed to BScanData. The context and index-position holders are created once and never replaced,
 * so subscribers to their SourceChanged events stay attached.
 */
using Minoza.DataComponent;

namespace Minoza.BusinessCore.Pipeline
{
    public class BScanConfiguration : IPhaseArrayConfiguration
    {
        public uint ContextGroupId { get; set; }
        public BScanSourceContextConfiguration Context { get; }
        public BscanIndexPositionConfiguration IndexPosition { get; }
        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }
        public IGpuDestination Gpu { get; set; }

        public GpuDataType DataType => GpuDataType.BScanData;
        public uint GroupDataID => ContextGroupId;

        public BScanConfiguration()
        {
            Context = new BScanSourceContextConfiguration();
            IndexPosition = new BscanIndexPositionConfiguration();
        }
    }
}
