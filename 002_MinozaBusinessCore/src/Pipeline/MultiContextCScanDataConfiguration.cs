/*
 * Keeps one gate source entry per index, each describing what a multi-context C-scan reads from a
 * gate, and turns each entry into a CscanGateDefinition. CreateGatesSource stores the
 * thickness-to-time converter, then builds and validates a definition for every entry.
 * SetDataGroupConfiguration stores the GPU group definition. Once both the group and the converter
 * are stored, each Set...Configuration call also rebuilds its own entry and pushes it through
 * ChangeGateSourceLive. Before that point the setters only edit the stored entries. The time and
 * span setters also overwrite CorrectionType and the span flag, which apply to the whole object.
 */
using System;
using System.Collections.Generic;
using Minoza.DataComponent;
using Minoza.DataComponent.ProcessConfiguration.GpuBuffer;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore.Pipeline
{
    public class MultiContextCScanDataConfiguration : IPhaseArrayConfiguration,
                                                      IMultiContextCScanDataConfiguration
    {
        /// <summary>
        /// The flag applies to the whole object: it reflects whichever time or span setter ran
        /// last, whatever index it targeted, and IsCScanSpan reports it.
        /// </summary>
        private bool _oldPipelineIsCScanSpan;
        private readonly List<GateSourceConfiguration> _gateSourceConfigurations;
        private PaGroupDefinition _groupGpuConfiguration;
        /// <summary>
        /// Null until CreateGatesSource runs; while null, LiveUpdateGateSource returns without
        /// doing anything.
        /// </summary>
        private IMultiContextThicknessToTimeConverter _multiContextThicknessToTimeConverter;

        public bool IsCScanSpan => IsCscanSpanForOldPipeline();

        public List<uint> SourceContextGroupsIds { get; }

        public uint GroupDataID { get; set; }

        public UltrasoundPositionCorrectionType CorrectionType { get; set; }

        public IGpuDestination Gpu { get; set; }

        public bool UseDirectToGpu { get; set; }

        public IReadOnlyList<IGateSourceConfiguration> GateSources => _gateSourceConfigurations;

        public GpuDataType DataType => GpuDataType.CscanData;

        /// <summary>
        /// Index 0 is already created by the parameterless constructor, so a count of 0 or 1 still
        /// leaves exactly one reset entry.
        /// </summary>
        internal MultiContextCScanDataConfiguration(int gateSourceCount) : this()
        {
            for (var i = 0; i < gateSourceCount; i++)
            {
                GetOrAddAtIndex(i).Reset();
            }
        }

        public MultiContextCScanDataConfiguration()
        {
            SourceContextGroupsIds = new List<uint>();
            _gateSourceConfigurations = new List<GateSourceConfiguration>();
            GetOrAddAtIndex(0).Reset();
            // GroupDataID is uint here, so int.MaxValue converts to 2147483647, the same start
            // value the other configurations use.
            GroupDataID = int.MaxValue;
        }

        /// <summary>
        /// The converter is stored before the loop, so it stays set even if a later Validate
        /// throws; the result lists one validated definition per entry, in index order.
        /// </summary>
        public List<CscanGateDefinition> CreateGatesSource(IMultiContextThicknessToTimeConverter thicknessToTimeConverter)
        {
            _multiContextThicknessToTimeConverter = thicknessToTimeConverter ?? throw new ArgumentNullException(nameof(thicknessToTimeConverter));
            var gateSources = new List<CscanGateDefinition>();
            foreach (var gateSourceConfiguration in _gateSourceConfigurations)
            {
                var gateSource = CreateGateSource(gateSourceConfiguration);
                gateSource.Validate();
                gateSources.Add(gateSource);
            }

            return gateSources;
        }

        public void SetDataGroupConfiguration(PaGroupDefinition groupConfiguration)
        {
            _groupGpuConfiguration = groupConfiguration ?? throw new ArgumentNullException(nameof(groupConfiguration));
        }

        public PaGroupDefinition GetDataGroupConfiguration()
        {
            return _groupGpuConfiguration;
        }

        /// <summary>
        /// The entry is reset and only GateId is written; unlike the time and span setters, this
        /// leaves CorrectionType and the span flag unchanged.
        /// </summary>
        public void SetCScanAmplitudeConfiguration(int index, ushort gateId)
        {
            var gateConfiguration = GetOrAddAtIndex(index);
            gateConfiguration.Reset();
            gateConfiguration.GateId = gateId;

            LiveUpdateGateSource(index, gateConfiguration);
        }

        /// <summary>
        /// None is rejected before any field is written, so a call that throws leaves the object
        /// unchanged.
        /// </summary>
        public void SetCScanTimeConfiguration(int index, ushort gateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType gateEventType, UltrasoundPositionCorrectionType correctionType, double minimumThicknessInMillimeters, double maximumThicknessInMillimeters)
        {
            if (correctionType == UltrasoundPositionCorrectionType.None)
            {
                throw new ArgumentException("Cannot use a correctionType with a value of None when using a time configuration");
            }

            CorrectionType = correctionType;
            // Clears the object-wide flag whichever index is being set.
            _oldPipelineIsCScanSpan = false;
            var gateConfiguration = GetOrAddAtIndex(index);
            gateConfiguration.Reset();
            gateConfiguration.GateId = gateId;
            gateConfiguration.GateDataType = Minoza.Model.Data.DataType.Position;
            gateConfiguration.GateEventType = gateEventType;
            gateConfiguration.MinimumThicknessInMillimeters = minimumThicknessInMillimeters;
            gateConfiguration.MaximumThicknessInMillimeters = maximumThicknessInMillimeters;
            LiveUpdateGateSource(index, gateConfiguration);
        }

        /// <summary>
        /// Both checks run before any state changes: a span needs two distinct gate ids and a
        /// correction type other than None.
        /// </summary>
        public void SetCScanSpanConfiguration(int index, ushort gateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType gateEventType, ushort sourceGateId, Minoza.Model.UltrasoundTechnology.Gate.GateEventType sourceGateEventType, UltrasoundPositionCorrectionType correctionType, double minimumThicknessInMillimeters, double maximumThicknessInMillimeters)
        {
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
            gateConfiguration.Reset();
            gateConfiguration.GateId = gateId;
            gateConfiguration.GateDataType = Minoza.Model.Data.DataType.Position;
            gateConfiguration.GateEventType = gateEventType;
            // A non-null SourceGateId is what later makes CreateGateSource build a span definition
            // for this entry.
            gateConfiguration.SourceGateId = sourceGateId;
            gateConfiguration.SourceGateEventType = sourceGateEventType;
            gateConfiguration.MinimumThicknessInMillimeters = minimumThicknessInMillimeters;
            gateConfiguration.MaximumThicknessInMillimeters = maximumThicknessInMillimeters;
            LiveUpdateGateSource(index, gateConfiguration);
        }

        /// <summary>
        /// Unlike the setters, this never creates an entry: an index at or past Count throws here,
        /// and a negative index throws ArgumentOutOfRangeException from the list indexer.
        /// </summary>
        public GateSourceConfiguration GetGateSource(int index)
        {
            if (index >= _gateSourceConfigurations.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            return _gateSourceConfigurations[index];
        }

        /// <summary>
        /// Entries can only be appended one at a time: with Count 1, index 1 inserts a new entry,
        /// while index 3 makes Insert throw ArgumentOutOfRangeException.
        /// </summary>
        private GateSourceConfiguration GetOrAddAtIndex(int index)
        {
            if (index >= _gateSourceConfigurations.Count)
            {
                _gateSourceConfigurations.Insert(index, new GateSourceConfiguration());
            }

            return _gateSourceConfigurations[index];
        }

        /// <summary>
        /// Until both the group and the converter are set, the stored entry changes but nothing is
        /// pushed live; CreateGatesSource later builds the definition from that entry.
        /// </summary>
        private void LiveUpdateGateSource(int index, GateSourceConfiguration gateConfiguration)
        {
            if (_groupGpuConfiguration == null || _multiContextThicknessToTimeConverter == null)
            {
                return;
            }

            var gateSource = CreateGateSource(gateConfiguration);
            gateSource.Validate();
            CompleteLiveUpdateGateSource(index, gateSource);
        }

        private void CompleteLiveUpdateGateSource(int index, CscanGateDefinition gateSource)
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

        private CscanGateDefinition
            CreateGateSource(IGateSourceConfiguration gateConfiguration)
        {
            // An amplitude definition needs only the gate id; no thickness values or converter are
            // read.
            if (gateConfiguration.GateDataType == Minoza.Model.Data.DataType.Amplitude)
            {
                return new CscanGateDefinition((int)gateConfiguration.GateId);
            }

            // Only Crossing maps to Crossing, and every other model event type becomes Peak;
            // .Value throws InvalidOperationException if a non-amplitude entry has no event type.
            GateEventType gateFrontWaterSideIndication = gateConfiguration.GateEventType.Value == Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Crossing ?
                                                             GateEventType.Crossing :
                                                             GateEventType.Peak;

            // Span is decided for each entry from SourceGateId rather than the object-wide flag; a
            // single-gate conversion uses isToTail true and a span conversion uses false.
            bool oldPipelineIsCScanSpan = gateConfiguration.SourceGateId != null;
            bool isToTail = !oldPipelineIsCScanSpan;
            // Each thickness bound is converted separately into a float array; both bounds must
            // have values, or .Value throws.
            float[] conversionRatioMinimum = _multiContextThicknessToTimeConverter.ConvertForAllContexts(gateConfiguration.MinimumThicknessInMillimeters.Value, isToTail);
            float[] conversionRatioMaximum = _multiContextThicknessToTimeConverter.ConvertForAllContexts(gateConfiguration.MaximumThicknessInMillimeters.Value, isToTail);

            CscanGateDefinition gateSource;
            if (oldPipelineIsCScanSpan)
            {
                GateEventType sourceGateFrontWaterSideIndication = gateConfiguration.SourceGateEventType.Value == Minoza.Model.UltrasoundTechnology.Gate.GateEventType.Crossing ?
                                                                       GateEventType.Crossing :
                                                                       GateEventType.Peak;
                gateSource = new CscanGateDefinition(
                    (int)gateConfiguration.GateId,
                    gateFrontWaterSideIndication,
                    (int)gateConfiguration.SourceGateId,
                    sourceGateFrontWaterSideIndication,
                    conversionRatioMinimum,
                    conversionRatioMaximum
                );
            }
            else
            {
                gateSource = new CscanGateDefinition(
                    (int)gateConfiguration.GateId,
                    gateFrontWaterSideIndication,
                    conversionRatioMinimum,
                    conversionRatioMaximum
                );
            }

            return gateSource;
        }
    }
}
