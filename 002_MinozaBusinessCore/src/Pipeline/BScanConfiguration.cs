/*
 * Holds the settings for one phased-array B-scan: its group, position correction and GPU
 * destination, plus two sub-settings it creates itself for the source context and the index
 * position, each of which raises its own change event.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration;

namespace Minoza.BusinessCore.Pipeline
{
    public class BScanConfiguration : IPhaseArrayConfiguration
    {
        public uint ContextGroupId { get; set; }

        public UltrasoundPositionCorrectionLevel PositionCorrectionLevel { get; set; }

        public BScanSourceContextConfiguration Context { get; }

        public BscanIndexPositionConfiguration IndexPosition { get; }

        public IGpuDestination Gpu { get; set; }

        public GpuDataType DataType => GpuDataType.BscanData;

        /// <summary>
        /// Mirrors ContextGroupId, which is what DataConfiguration uses to sort B-scans into
        /// groups.
        /// </summary>
        public uint GroupDataID => ContextGroupId;

        public BScanConfiguration()
        {
            Context = new BScanSourceContextConfiguration();
            IndexPosition = new BscanIndexPositionConfiguration();
        }
    }
}
