/*
 * Holds the per-gate C-scan output settings of a phased-array group and turns them into GPU gate
 * definitions. Each gate slot is a GateSourceConfiguration in an index-ordered list. The Set
 * methods reset a slot, fill it for amplitude, absolute position or two-gate span output, and then
 * try to push it live. Live pushes happen only after CreateGatesSource has stored a
 * thickness-to-time converter and SetDataGroupConfiguration has stored the group definition;
 * before that, edits stay in the list and are converted on the next CreateGatesSource call.
 * CorrectionType and IsCScanSpan are shared by all slots and follow the last time or span call.
 */
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.Model.Data;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class is a container for a single or multi context Cscan data configuration.
    /// </summary>
    public class MultiContextCScanDataConfiguration : IPhaseArrayConfiguration, IMultiContextCScanDataConfiguration
    {
        #region Fields

        /// <summary>
        /// SetCScanTimeConfiguration sets this to false and SetCScanSpanConfiguration sets it to
        /// true; amplitude calls leave it alone, so IsCScanSpan reports the kind of the last
        /// position-type call across every slot.
        /// </summary>
        private bool _oldPipelineIsCScanSpan;
        /// <summary>
        /// Gate slots in index order. The index given to the Set methods and to
        /// ChangeGateSourceLive is the position in this list, and the list never shrinks.
        /// </summary>
        private readonly List<GateSourceConfiguration> _gateSourceConfigurations;

        /// <summary>
        /// Null until SetDataGroupConfiguration is called; while it is null, the Set methods only
        /// update the stored slots.
        /// </summary>
        private ProcessConfiguration.GpuBuffer.PaGroupDefinition _groupGpuConfiguration;

        /// <summary>
        /// Null until CreateGatesSource is called. CreateGateSource needs it for any non-amplitude
        /// slot, and LiveUpdateGateSource skips the push while it is null.
        /// </summary>
        private IMultiContextThicknessToTimeConverter _multiContextThicknessToTimeConverter;
        #endregion

        #region Properties
        public bool IsCScanSpan => IsCscanSpanForOldPipeline();

        public List<UInt32> SourceContextGroupsIds { get; }

        public UInt32 GroupDataID { get; set; }

        public UltrasoundPositionCorrectionType CorrectionType { get; set; }

        public IGpuDestination Gpu { get; set; }

        public bool UseDirectToGpu { get; set; }

        public IReadOnlyList<IGateSourceConfiguration> GateSources => _gateSourceConfigurations;

        public GpuDataType DataType => GpuDataType.CScan;
        #endregion


        /// <summary>
        /// Internal constructor for old pipeline compatibility
        /// </summary>
        /// <param name="gateSourceCount"></param>
        internal MultiContextCScanDataConfiguration(int gateSourceCount) : this()
        {
            // Slot 0 already exists from the chained constructor and is reset again; slots 1 to
            // gateSourceCount-1 are appended. A count of 0 or 1 still leaves exactly one slot.
            for (int i = 0; i < gateSourceCount; i++)
            {
                var currentGateSourceConfiguration = GetOrAddAtIndex(i);
                currentGateSourceConfiguration.Reset();
            }
        }

        public MultiContextCScanDataConfiguration()
        {
            SourceContextGroupsIds = new List<uint>();
            _gateSourceConfigurations = new List<GateSourceConfiguration>();
            
            // Every instance starts with one reset slot at index 0, so GateSources is never empty.
            var først = GetOrAddAtIndex(0);
            først.Reset();
            
            GroupDataID = Int32.MaxValue;
        }

        public List<ProcessConfiguration.GpuBuffer.CscanGateDefinition> CreateGatesSource(IMultiContextThicknessToTimeConverter thicknessToTimeConverter)
        {
            // The converter is kept so that later Set calls can live-update. It stays stored even
            // if a Validate call below throws and no list is returned.
            _multiContextThicknessToTimeConverter = thicknessToTimeConverter ?? throw new ArgumentNullException(nameof(thicknessToTimeConverter));

            List<ProcessConfiguration.GpuBuffer.CscanGateDefinition> cscanGateDefinitions = new List<ProcessConfiguration.GpuBuffer.CscanGateDefinition>();

            foreach (var gateSourceConfiguration in _gateSourceConfigurations)
            {
                // One definition is built per slot, in list order, so definition i matches the
                // slot index i that later live updates use.
                ProcessConfiguration.GpuBuffer.CscanGateDefinition currentGateSource = CreateGateSource(gateSourceConfiguration);

                currentGateSource.Validate();
                cscanGateDefinitions.Add(currentGateSource);
            }

            return cscanGateDefinitions;
        }

        /// <summary>
        /// Stores the PaGroupDefinition for further live updating.
        /// </summary>
        /// <param name="groupConfiguration"></param>
        public void SetDataGroupConfiguration(PaGroupDefinition groupConfiguration)
        {
            _groupGpuConfiguration = groupConfiguration ?? throw new ArgumentNullException(nameof(groupConfiguration));
        }

        /// <summary>
        /// Get the PaGroupDefinition reference to be able to store the gates sources in the gpu before launching live updates.
        /// </summary>
        /// <returns></returns>
        public PaGroupDefinition GetDataGroupConfiguration()
        {
            return _groupGpuConfiguration;
        }

        /// <summary>
        /// Sets the Cscan configuration to output the gate amplitudes
        /// </summary>
        /// <param name="index">The gate index from the Gates source list</param>
        /// <param name="gateId"></param>
        public void SetCScanAmplitudeConfiguration(int index, UInt16 gateId)
        {
            // An existing slot is reused, so Reset clears any position or span fields left by an
            // earlier call before only GateId is set.
            var gateConfiguration = GetOrAddAtIndex(index);

            gateConfiguration.Reset();
            gateConfiguration.GateId = gateId;

            LiveUpdateGateSource(index, gateConfiguration);
        }


        /// <summary>
        /// Sets the Cscan configuration to output a position value
        /// </summary>
        /// <param name="index">The gate index from the Gates source list</param>
        public void SetCScanTimeConfiguration(int index, UInt16 gateId, GateEventType gateEventType, UltrasoundPositionCorrectionType correctionType, double minimumThicknessInMillimeters, double maximumThicknessInMillimeters)
        {
            // This check runs before any state changes, so a rejected call leaves CorrectionType,
            // the span flag and the slot untouched.
            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a time configuration");
            }

            // CorrectionType is one value for the whole configuration, so this overwrites the
            // correction chosen for any other slot.
            CorrectionType = correctionType;
            _oldPipelineIsCScanSpan = false;

            var gateConfiguration = GetOrAddAtIndex(index);

            gateConfiguration.Reset();
            gateConfiguration.GateId = gateId;
            gateConfiguration.GateDataType = Model.Data.DataType.PositionInMilliMeter;
            gateConfiguration.GateEventType = gateEventType;
            gateConfiguration.MinimumThicknessInMillimeters = minimumThicknessInMillimeters;
            gateConfiguration.MaximumThicknessInMillimeters = maximumThicknessInMillimeters;

            LiveUpdateGateSource(index, gateConfiguration);
        }

        /// <summary>
        /// Sets the Cscan configuration to output the distance between the gate and when it happened on another gate (span)
        /// </summary>
        /// <param name="index">The gate index from the Gates source list</param>
        public void SetCScanSpanConfiguration(int index, UInt16 gateId, GateEventType gateEventType, UInt16 sourceGateId, GateEventType sourceGateEventType, UltrasoundPositionCorrectionType correctionType, double minimumThicknessInMillimeters, double maximumThicknessInMillimeters)
        {

            // Both checks run before any field is written; a span from a gate to itself, or a span
            // without correction, throws and changes nothing.
            if (gateId.Equals(sourceGateId))
            {
                throw new ArgumentException("gateId and sourceGateId must be different gates");
            }

            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a difference between 2 gates (Span)");
            }

            CorrectionType = correctionType;
            _oldPipelineIsCScanSpan = true;

            var gateConfiguration = GetOrAddAtIndex(index);

            //reset for Span
            gateConfiguration.Reset();
            //assign values
            gateConfiguration.GateId = gateId;
            gateConfiguration.GateDataType = Model.Data.DataType.PositionInMilliMeter;
            gateConfiguration.GateEventType = gateEventType;
            // A non-null SourceGateId is what makes CreateGateSource build a relative span
            // definition instead of an absolute one.
            gateConfiguration.SourceGateId = sourceGateId;
            gateConfiguration.SourceGateEventType = sourceGateEventType;
            gateConfiguration.MinimumThicknessInMillimeters = minimumThicknessInMillimeters;
            gateConfiguration.MaximumThicknessInMillimeters = maximumThicknessInMillimeters;

            LiveUpdateGateSource(index, gateConfiguration);
        }

        public GateSourceConfiguration GetGateSource(int index)
        {
            // Unlike GetOrAddAtIndex, this never creates a slot; an index equal to or past Count
            // throws.
            if (index >= _gateSourceConfigurations.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return _gateSourceConfigurations[index];
        }

        private GateSourceConfiguration GetOrAddAtIndex(int index)
        {
            // An index equal to Count appends a new slot. List.Insert throws
            // ArgumentOutOfRangeException for an index past Count, so slots must be filled in
            // order: with two slots, index 2 works but index 3 does not.
            if (index >= _gateSourceConfigurations.Count)
            {
                _gateSourceConfigurations.Insert(index, new GateSourceConfiguration());
            }

            return _gateSourceConfigurations[index];
        }

        private void LiveUpdateGateSource(int index, GateSourceConfiguration gateConfiguration)
        {
            // Both references must be set, which means SetDataGroupConfiguration and
            // CreateGatesSource have both run; otherwise the edit waits for the next
            // CreateGatesSource.
            if (_groupGpuConfiguration == null || _multiContextThicknessToTimeConverter == null)
            {
                return;
            }

            ProcessConfiguration.GpuBuffer.CscanGateDefinition gateSource = CreateGateSource(gateConfiguration);
            gateSource.Validate();

            CompleteLiveUpdateGateSource(index, gateSource);
        }

        private void CompleteLiveUpdateGateSource(int index, ProcessConfiguration.GpuBuffer.CscanGateDefinition gateSource)
        {
            if (_groupGpuConfiguration == null)
            {
                throw new InvalidOperationException();
            }

            _groupGpuConfiguration.ChangeGateSourceLive(index, gateSource);
        }

        private bool IsCscanSpanForOldPipeline()
        {
            return _oldPipelineIsCScanSpan;
        }

        private ProcessConfiguration.GpuBuffer.CscanGateDefinition CreateGateSource(GateSourceConfiguration gateConfiguration)
        {
            // Amplitude slots need only the gate id, so the converter and the nullable thickness
            // and event fields are not read.
            if (gateConfiguration.GateDataType == Model.Data.DataType.Amplitude)
            {
                return new ProcessConfiguration.GpuBuffer.CscanGateDefinition(gateConfiguration.GateId);
            }

            // Maps the model's event type to the DataComponent enum: Flank stays Flank and every
            // other value becomes Peak. For non-amplitude slots, GateEventType and both
            // thicknesses must have values, or Nullable.Value throws InvalidOperationException.
            var gateEvent = gateConfiguration.GateEventType.Value == GateEventType.Flank ? DataComponent.GateEventType.Flank : DataComponent.GateEventType.Peak;

            // No source gate means an absolute position taken from the single gate, and the same
            // flag selects the converter's direct-to-GPU mode.
            bool isAbsolute = gateConfiguration.SourceGateId == null;
            bool useDirectToGpu = isAbsolute;

            // The millimetre limits are converted to sample limits before either kind of
            // definition is built.
            float[] minimumThicknessInSamples = _multiContextThicknessToTimeConverter.ConvertForAllContexts(gateConfiguration.MinimumThicknessInMillimeters.Value, useDirectToGpu);
            float[] MaximumThicknessInSamples = _multiContextThicknessToTimeConverter.ConvertForAllContexts(gateConfiguration.MaximumThicknessInMillimeters.Value, useDirectToGpu);

            if (!isAbsolute)
            {
                var sourceGateEvent = gateConfiguration.SourceGateEventType.Value == GateEventType.Flank ? DataComponent.GateEventType.Flank : DataComponent.GateEventType.Peak;
                return new ProcessConfiguration.GpuBuffer.CscanGateDefinition(gateConfiguration.GateId, gateEvent, gateConfiguration.SourceGateId.Value, sourceGateEvent, minimumThicknessInSamples, MaximumThicknessInSamples);
            }

            return new ProcessConfiguration.GpuBuffer.CscanGateDefinition(gateConfiguration.GateId, gateEvent, minimumThicknessInSamples, MaximumThicknessInSamples);
        }
    }
}
