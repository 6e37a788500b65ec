using Minoza.DataComponent.RawData;

namespace Minoza.RAWCycleDataFile.RawCycleFile.NdeFile
{
    /// <summary>
    /// Descriptor hashes are taken once, when the object is built. A hash is 0 when its descriptor
    /// is empty, so 0 means no descriptor.
    /// </summary>
    internal class CurrentHashs
    {
        /// <summary>
        /// This will be update from outside.
        /// </summary>
        public ConfigId ConfigIdentifier;

        /// <summary>
        /// Ascan hash reference witch will be update when backing raw cycle reference will be updated only.
        /// </summary>
        public readonly int AscanHash;

        /// <summary>
        /// Cscan has reference witch will be update when backing raw cycle reference will be updated only.
        /// </summary>
        public readonly int CscanHash;

        /// <summary>
        /// Tfm has reference witch will be update when backing raw cycle reference will be updated only.
        /// </summary>
        public readonly int TfmHash;

        /// <summary>
        /// Encoder descriptor has reference witch will be update when backing raw cycle reference will be updated only.
        /// </summary>
        public readonly int EncoderHash;

        public readonly int DiHash;

        public CurrentHashs()
        {
            ConfigIdentifier = new ConfigId
            {
                NotStoppingAcquisition = 0,
                StoppingAcquisition = 0,
            };
            AscanHash = 0;
            CscanHash = 0;
            TfmHash = 0;
            EncoderHash = 0;
            DiHash = 0;
        }

        public CurrentHashs(IRawCycleDescriptor cycleDescriptor)
        {
            ConfigIdentifier = new ConfigId
            {
                NotStoppingAcquisition = 0,
                StoppingAcquisition = 0,
            };
            AscanHash = cycleDescriptor.AscanDescriptors.TotalCount > 0 ? cycleDescriptor.AscanDescriptors.GetHashCode() : 0;
            CscanHash = cycleDescriptor.CscanDescriptors.TotalCount > 0 ? cycleDescriptor.CscanDescriptors.GetHashCode() : 0;
            TfmHash = cycleDescriptor.TfmColumnDescriptor.TotalCount > 0 ? cycleDescriptor.TfmColumnDescriptor.GetHashCode() : 0;
            EncoderHash = cycleDescriptor.EncodersDescriptor.TotalCount > 0 ? cycleDescriptor.EncodersDescriptor.GetHashCode() : 0;
            // The digital input hash depends on the encoder count, not on a digital input count.
            DiHash = cycleDescriptor.EncodersDescriptor.TotalCount > 0 ? cycleDescriptor.DigitalInputDescriptor.GetHashCode() : 0;
        }
    }
}
