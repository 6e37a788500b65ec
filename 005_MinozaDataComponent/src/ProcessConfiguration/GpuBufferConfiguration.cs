/*
 * Configures a GPU destination for acquired data. The encoder type, data layer groups, patch size,
 * raster flag and source file are fixed at construction; the PA, TFM and digital output
 * definitions are set afterwards through properties. Validate needs at least one of the PA and TFM
 * definitions, and needs groups whenever digital output is set, before it calls each part's own
 * Validate. GetDescription nests the description of each definition that is present.
 */
using System;
using System.Collections.Generic;
using System.Reflection.Emit;
using WinUtil.Net.Linq;
using WinUtil.Net.Threading;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.DataComponent.RawData;

namespace Minoza.DataComponent.ProcessConfiguration
{
    public class GpuBufferConfiguration : DataDestinationConfigurationBase, IConfiguration<GpuBufferConfiguration>, ICloneable<GpuBufferConfiguration>
    {
        private readonly ThreadIdWatcher _watcher = new ThreadIdWatcher();

        /// <summary>
        /// For the two named enum values, exactly one of IsTimeBase and IsEncoder is true.
        /// </summary>
        public bool IsTimeBase => (EncoderType == EncoderTypeEnum.TimeEncoder);

        public bool IsEncoder => (EncoderType == EncoderTypeEnum.TickEncoder);

        public bool IsRaster { get; private set; }

        public override IDataDestination DataDestination => Destination;

        public IGpuDestination Destination { get; }

        public IRawCycleFile SourceDataFile { get; }

        public EncoderTypeEnum EncoderType { get; }

        public IReadOnlyList<Group> DataLayerGroups { get; }
        
        public PatchSize PatchSize { get; }

        public PaBufferDefinition PaBufferDefinition { get; set; }

        public TfmBufferDefinition TfmBufferDefinition { get; set; }

        public DigitalOutputDefinition DigitalOutputDefinition { get; set; }

        public GpuBufferConfiguration(
            IGpuDestination destination,
            EncoderTypeEnum encoderType,
            IReadOnlyList<Group> dataLayerGroups,
            PatchSize patchSize,
            bool isRaster,
            IRawCycleFile sourceDataFile)
        {
            if (destination == null)
            {
                // A null destination fails with ArgumentException, not ArgumentNullException.
                throw new ArgumentException("destination");
            }
            
            Destination = destination;
            
            EncoderType = encoderType;
            DataLayerGroups = dataLayerGroups;
            // The patch size is cloned, so later changes to the caller's object do not reach this
            // configuration; a null stays null.
            PatchSize = patchSize?.Clone();
            IsRaster = isRaster;
            SourceDataFile = sourceDataFile;
        }

        public ISerializableDescription GetDescription()
        {
            var name = $"{nameof(GpuBufferConfiguration)}";
            var dataItems = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyCollection<string>>
            {
                { $"{nameof(EncoderType)}", new[] { $"{EncoderType}"} },
                { $"{nameof(IsRaster)}", new[] { $"{IsRaster}"} }
            };

            var dataItemSets = new List<ISerializableDescription>();
            
            // Only definitions that are set appear as nested descriptions, so an unset one leaves
            // nothing in the output.
            if (PaBufferDefinition != null)
            {
                dataItemSets.Add(PaBufferDefinition.GetDescription());
            }

            if (TfmBufferDefinition != null)
            {
                dataItemSets.Add(TfmBufferDefinition.GetDescription());
            }
            
            if (DigitalOutputDefinition != null)
            {
                dataItemSets.Add(DigitalOutputDefinition.GetDescription());
            }

            return new SerializableDescription(
                name: name,
                dataItems: dataItems,
                dataItemSets: dataItemSets);
        }

        public void Validate()
        {
            if (PaBufferDefinition == null && TfmBufferDefinition == null)
            {
                throw new ArgumentException("At least one buffer definition must not be null");
            }
            // DigitalOutputDefinition.Validate receives DataLayerGroups, so the groups must be
            // present before that call.
            if (DigitalOutputDefinition != null && DataLayerGroups.IsNullOrEmpty())
            {
                throw new ArgumentException("Groups should be defined when using DigitalOutputDefinition");
            }
            
            // The two structural checks above run first, so their errors take precedence over any
            // error from the individual definitions.
            PatchSize?.Validate();
            PaBufferDefinition?.Validate();
            TfmBufferDefinition?.Validate();
            DigitalOutputDefinition?.Validate(DataLayerGroups);
        }

        public override string ToString()
        {
            return GetDescription().ToString();
        }

        public GpuBufferConfiguration Clone()
        {
            ValidateThread();
            // Shallow copy: the clone shares the destination, groups, patch size and all three
            // buffer definitions with the original.
            return MemberwiseClone() as GpuBufferConfiguration;
        }

        private void ValidateThread()
        {
            if (_watcher.IsOwnedByCurrentThread() == false)
            {
                throw new InvalidOperationException("Caller thread must be the owner thread");
            }
        }
        
        public enum EncoderTypeEnum
        {
            TimeEncoder,
            TickEncoder
        }
    }
}
