/*
 * Builds an envelope scan view for a target group: a horizontal axis chosen by technology and
 * formation type, and a vertical axis chosen by which indicators are visible. BindToConfiguration
 * creates the scan configuration and the display axes. It then attaches envelope overlays, TFM
 * geometry overlays, reference amplitude indicators and echo position indicators to those axes,
 * and UnbindConfiguration tears them down. ConfigurePipeline registers the adapter's WriteData
 * with the multi-context envelope C-scan configurator, so cycle data reaches the adapter, and
 * cycle handlers subscribe to the adapter. Changes to the group's ultrasound correction type
 * re-colour and re-range the ultrasound axis.
 */
using System;
using System.ComponentModel;
using System.Linq;
using Minoza.BusinessCore.FullMatrixCapture;
using Minoza.Model.Data;
using Minoza.Model.Display.Palette;
using Minoza.Model.Layout.Axes;
using Minoza.Model.Layout.Configuration;
using Minoza.Model.Layout.Configuration.Configurators;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Data;
using Minoza.Model.Layout.Factories;
using Minoza.Model.Layout.Overlays;
using Minoza.Model.Layout.Utils;
using Minoza.Model.Tool.Property;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.Gate;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using Minoza.Model.UltrasoundTechnology.Zoom;
using BaseUtil.Net.Collections;
using BaseUtil.Net.Disposable;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using BaseUtil.Net.Value.Presentation.Builder;
using TfmEnvelopeOverlays = Minoza.Model.Layout.Overlays.TfmEnvelopeOverlays;

namespace Minoza.Model.Layout.Scans
{
    using EnvelopeOverlay = Minoza.Model.Layout.Overlays.EnvelopeOverlay;
    using EnvelopeScanEnvelopeOverlaysUpdater = Minoza.Model.Layout.Overlays.EnvelopeScanEnvelopeOverlaysUpdater;

    internal sealed class EnvelopeScan: PolylineScanBase, IEnvelopeScan, IConfigurableScan
    {
        private readonly EnvelopeScanEnvelopeOverlaysUpdater _envelopeOverlaysUpdate = new EnvelopeScanEnvelopeOverlaysUpdater();
        private readonly DisposableComposite _disposables = new DisposableComposite();
        private readonly TfmEnvelopeOverlays _tfmEnvelopeOverlays = new TfmEnvelopeOverlays();
        /// <summary>
        /// Bridges pipeline cycle data to subscribed cycle handlers. It receives the depth axis,
        /// the percentage mode and the group data accessor from this scan.
        /// </summary>
        private readonly EnvelopeCycleBusinessPipelineAdapter _envelopeCycleBusinessPipelineAdapter;

        private IEnvelopeScanConfiguration _modelConfiguration;
        private IBusinessPipelineConfigurator _businessPipelineConfigurator;
        private IChoiceProperty<UltrasoundCorrectionType> _groupUltrasoundCorrectionType;
        private readonly LocalObservableList<EnvelopeOverlay> _envelopeOverlays;

        /// <summary>
        /// Selects the horizontal axis, whether TFM geometry overlays exist, and which IDs the
        /// pipeline uses as contexts.
        /// </summary>
        private bool IsTfm => TargetGroup.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound;

        public IObservableReadOnlyList<IEnvelopeOverlay> EnvelopeOverlays => _envelopeOverlays;

        public bool IsUsingPipeline => true;

        /// <summary>
        /// Any access throws, so callers must not ask this scan for a palette.
        /// </summary>
        public override PaletteType ActivePaletteType => throw new NotSupportedException("There is no palette on an Envelope scan");

        public IGeometryOverlays GeometryOverlays => _tfmEnvelopeOverlays;

        public EnvelopeScan(IDisplayAxisFactory displayAxisFactory, IZoomCommand zoomCommand) : base(displayAxisFactory, null, zoomCommand, null)
        {
            _envelopeCycleBusinessPipelineAdapter = new EnvelopeCycleBusinessPipelineAdapter();
            _envelopeOverlays = new LocalObservableList<EnvelopeOverlay>();
        }

        /// <summary>
        /// The TFM overlays are created with the scan rather than per binding, so they are disposed
        /// here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _disposables.Dispose();
                _tfmEnvelopeOverlays.Dispose();
            }

            base.Dispose(disposing);
        }

        public void SubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler)
        {
            _envelopeCycleBusinessPipelineAdapter.SubscribeCycleHandler(cycleHandler);
        }

        public void UnsubscribeCycleHandler(TwoDimensionalCycleHandler cycleHandler)
        {
            _envelopeCycleBusinessPipelineAdapter.UnsubscribeCycleHandler(cycleHandler);
        }

        private void InitializeEnvelopeOverlays()
        {
            // Overlays need either both the first and last angle or a TCG section, and also an
            // Angle data axis, which only a non-TFM, non-linear formation gets. Without these the
            // list is emptied rather than kept from an earlier binding.
            var hasEitherScanAngleOrScanCorrectionAxis = (_modelConfiguration.FirstAngle != null && _modelConfiguration.LastAngle != null) || _modelConfiguration.TcgSection != null;
            var hasContextAngleAxis = DisplayAxes.DataAxes.TryGetValue(AxisType.Angle, out var contextAngleDisplayAxis);
            var canShowOverlays = hasEitherScanAngleOrScanCorrectionAxis && hasContextAngleAxis;
            if (!canShowOverlays)
            {
                _envelopeOverlays.Clear();
                return;
            }

            _envelopeOverlaysUpdate.BindToConfiguration(_envelopeOverlays, contextAngleDisplayAxis.ReferenceAxis, _modelConfiguration);
        }

        private ITotalFocusingMethodComputationZone GetBusinessComputationZone()
        {
            return TargetGroup.InternalFormationSettings.InternalTfmFormation.Value.SourceComputationZone;
        }

        /// <summary>
        /// Only TFM groups get geometry overlays, tied to gate A and to the source computation zone
        /// of the internal TFM formation.
        /// </summary>
        private void InitializeTfmEnvelopeOverlays()
        {
            if (!IsTfm)
            {
                return;
            }

            var gateAProperty = TargetGroup.FormationSettings.TotalFocusingMethod.Value.GateA;
            var businessComputationZone = GetBusinessComputationZone();
            _tfmEnvelopeOverlays.BindToConfiguration(gateAProperty, businessComputationZone);
        }

        public void BindToConfiguration(IScanConfigurationFactory scanConfigurationFactory)
        {
            // AddPositionIndicators builds indicators from EchoTolerance, so a configuration
            // lacking it is rejected before any axis or indicator is created.
            _modelConfiguration = this.CreateScanConfiguration<IEnvelopeScanConfiguration>(scanConfigurationFactory);
            if (ArePositionIndicatorsVisible.Value && _modelConfiguration.EchoTolerance is null)
            {
                throw new InvalidOperationException("Echo tolerance is needed if position indicators are visible.");
            }

            // Set for non-TFM groups only. UpdateUltrasoundAxis reads it for the axis colour, so
            // it must be assigned before InitializeAxisAndCursors.
            _groupUltrasoundCorrectionType = IsTfm ? null : TargetGroup.FormationSettings.UltrasoundFormation.Value.AScanWindow.UltrasoundCorrectionType;

            // Axes come first, because the overlays and indicators below look up their display
            // axes by type, and indexing DataAxes throws when an axis is missing.
            InitializeAxisAndCursors();
            InitializeEnvelopeOverlays();
            InitializeTfmEnvelopeOverlays();
            AddReferenceAmplitudeIndicators();
            AddPositionIndicators();

            _envelopeCycleBusinessPipelineAdapter.SetPercentageMode((float)_modelConfiguration.PercentageMode.Value);

            BindToConfiguration();

            // Subscribed last, so the handler cannot fire during setup. UnbindConfiguration
            // removes it while the field still holds the same property.
            if (_groupUltrasoundCorrectionType != null)
            {
                _groupUltrasoundCorrectionType.PropertyChanged += OnGroupUltrasoundCorrectionTypeChanged;
            }
        }

        /// <summary>
        /// Overlays and indicators are released before the axes they reference are disposed, and
        /// the base class unbinds last.
        /// </summary>
        public override void UnbindConfiguration()
        {
            if (_groupUltrasoundCorrectionType != null)
            {
                _groupUltrasoundCorrectionType.PropertyChanged -= OnGroupUltrasoundCorrectionTypeChanged;
            }
            _envelopeOverlaysUpdate.UnbindFromConfiguration();
            _tfmEnvelopeOverlays.UnbindFromConfiguration();

            ClearReferenceAmplitudeIndicators();

            _modelConfiguration = null;
            DisplayAxes.ClearAndDisposeElements();
            ClearAndDisposeCursors();
            Zoom.UnlinkAll();

            base.UnbindConfiguration();
        }

        /// <summary>
        /// Rejects a null configurator. Gate A is the source in both branches. TFM groups give
        /// their TFM column IDs as contexts; other groups give their context IDs plus the A-scan
        /// synchronization. The accessor returned on registering WriteData goes back to the
        /// adapter.
        /// </summary>
        public void ConfigurePipeline(IBusinessPipelineConfigurator pipelineConfigurator)
        {
            _businessPipelineConfigurator = pipelineConfigurator ?? throw new ArgumentNullException(nameof(pipelineConfigurator));

            var multiContextCScanEnvelopeConfigurator =
                _businessPipelineConfigurator.MultiContextEnvelopeCScanData[20, TargetGroup.ID];
            multiContextCScanEnvelopeConfigurator.SetSourceGate(GateID.A);

            IGroupDataAccessor groupDataAccessor;
            if (TargetGroup.GroupTechnology.Value == Technology.FullMatrixCaptureUltrasound)
            {
                var selectedColumnsIds = TargetGroup.FormationSettings.TotalFocusingMethod.Value.Columns
                                                    .Select(column => column.ID).ToArray();
                multiContextCScanEnvelopeConfigurator.SetContexts(selectedColumnsIds);
            }
            else
            {
                var selectedContextIds = TargetGroup.FormationSettings.Contexts.Value.Select(context => context.ID).ToList();
                multiContextCScanEnvelopeConfigurator.SetContexts(selectedContextIds);
                multiContextCScanEnvelopeConfigurator.SetAScanSynchronization(TargetGroup.AScanSynchronization.Value);
            }

            groupDataAccessor = multiContextCScanEnvelopeConfigurator.RegisterCycleDataHandler(
                _envelopeCycleBusinessPipelineAdapter.WriteData);

            _envelopeCycleBusinessPipelineAdapter.SetEnvelopeScanGroupDataAccessor(groupDataAccessor);
        }

        /// <summary>
        /// Only the two displayed axes count. Because GetVerticalAxisType throws when neither
        /// indicator kind is visible, so does this.
        /// </summary>
        public override bool IsUsing(AxisType type)
        {
            return type == GetHorizontalAxisType() || type == GetVerticalAxisType();
        }

        /// <summary>
        /// These notifications need no work in this scan.
        /// </summary>
        public void OnPixelSizeChanged() { }

        public void OnPalettesChanged() { }

        /// <summary>
        /// Returns at once when no Ultrasound axis exists, which is the case when the vertical axis
        /// is Amplitude. Otherwise the axis spans gate A of the current C-scan gate selector, from
        /// its start over its width, coloured by the correction type. First throws if the selector
        /// offers no gate A.
        /// </summary>
        private void UpdateUltrasoundAxis()
        {
            if (!DisplayAxes.InternalDataAxes.ContainsKey(AxisType.Ultrasound))
            {
                return;
            }

            var rulerColorSet = ColorUtils.GetUltrasoundAxisColor(_groupUltrasoundCorrectionType.Value);
            var color = rulerColorSet.Color;

            var ultrasoundGateSelector = TargetGroup.FormationSettings.UltrasoundFormation.Value.CScanGateAccessor.GetCurrentGateSelector();
            var gate = ultrasoundGateSelector.AvailableValues.First(candidate => candidate.ID == (uint)GateID.A);

            UpdateDataDisplayAxis(AxisType.Ultrasound, gate.Start, gate.Width, color: color);

            // Update the position change data in the business
            _envelopeCycleBusinessPipelineAdapter.SetDepthAxis(DisplayAxes.InternalDataAxes[AxisType.Ultrasound].ReferenceAxis);
        }

        /// <summary>
        /// For Angle or Vpa, the span comes from the selector's current context property limits: a
        /// minimum of -30 and a maximum of 60 give start -30 and range 90. Any other type leaves
        /// the axis unchanged.
        /// </summary>
        private void UpdateContextAxis(AxisType horizontalAxisType)
        {
            var horizontalAxisProperty = GetHorizontalAxisSource(horizontalAxisType);
            if (horizontalAxisProperty is null)
            {
                return;
            }

            UpdateDataDisplayAxis(
                horizontalAxisType,
                startValue: horizontalAxisProperty.Minimum,
                rangeValue: horizontalAxisProperty.Maximum - horizontalAxisProperty.Minimum);
        }

        private INumericProperty<double> GetHorizontalAxisSource(AxisType horizontalAxisType)
        {
            if (horizontalAxisType == AxisType.Angle)
            {
                return TargetGroup.FormationSettings.UltrasoundFormation.Value.Contexts.ContextSelector.CurrentContextAngle;
            }

            if (horizontalAxisType == AxisType.Vpa)
            {
                return TargetGroup.FormationSettings.UltrasoundFormation.Value.Contexts.ContextSelector.CurrentContextVPA;
            }

            return null;
        }

        /// <summary>
        /// The span covers the TFM computation zone's index limits: indexes 0 to 127 give start 0
        /// and range 127.
        /// </summary>
        private void UpdateVolumetricIndexAxis()
        {
            var businessComputationZone = TargetGroup.FormationSettings.TotalFocusingMethod.Value.ComputationZone;
            UpdateDataDisplayAxis(AxisType.VolumetricIndex,
                startValue: businessComputationZone.IndexMinimum.Value,
                rangeValue: businessComputationZone.IndexMaximum.Value - businessComputationZone.IndexMinimum.Value);
        }

        /// <summary>
        /// TFM always uses volumetric index. Other groups use VPA for linear formations and angle
        /// for the rest.
        /// </summary>
        private AxisType GetHorizontalAxisType()
        {
            if (IsTfm)
            {
                return AxisType.VolumetricIndex;
            }

            return TargetGroup.FormationSettings.Type.Value.IsLinear()
                       ? AxisType.Vpa
                       : AxisType.Angle;
        }

        /// <summary>
        /// Amplitude takes precedence when both indicator kinds are visible. With neither visible
        /// there is no vertical axis and this throws, which also aborts BindToConfiguration.
        /// </summary>
        private AxisType GetVerticalAxisType()
        {
            if (AreReferenceAmplitudeIndicatorsVisible.Value)
            {
                return AxisType.Amplitude;
            }
            if (ArePositionIndicatorsVisible.Value)
            {
                return AxisType.Ultrasound;
            }

            throw new InvalidOperationException("Unknown vertical axis type to use.");
        }

        /// <summary>
        /// Adds nothing unless a tolerance is configured and the indicators are visible. Both
        /// indicators wrap the same reference amplitude and tolerance, and they differ only in the
        /// sign argument, 1 versus -1.
        /// </summary>
        private void AddReferenceAmplitudeIndicators()
        {
            if (_modelConfiguration.ReferenceAmplitudeTolerance is null)
            {
                return;
            }
            if (!AreReferenceAmplitudeIndicatorsVisible.Value)
            {
                return;
            }
            var displayAxis = DisplayAxes.DataAxes[AxisType.Amplitude];

            var minimumAmplitudeValue = new NumericPropertyWithTolerance(_modelConfiguration.ReferenceAmplitude,
                                                                         _modelConfiguration.ReferenceAmplitudeTolerance,
                                                                         1);
            var minimumLimit = new ReferenceAmplitudeIndicator(displayAxis.ReferenceAxis,
                                                               minimumAmplitudeValue,
                                                               "");

            var maximumAmplitudeValue = new NumericPropertyWithTolerance(_modelConfiguration.ReferenceAmplitude,
                                                                         _modelConfiguration.ReferenceAmplitudeTolerance,
                                                                         -1);
            var maximumLimit = new ReferenceAmplitudeIndicator(displayAxis.ReferenceAxis,
                                                               maximumAmplitudeValue,
                                                               "");

            AddReferenceAmplitudeIndicator(minimumLimit);
            AddReferenceAmplitudeIndicator(maximumLimit);
        }

        /// <summary>
        /// Each configured echo position yields a pair of horizontal indicators on the Ultrasound
        /// axis, with signs 1 and -1 around the echo tolerance. EchoTolerance is non-null here
        /// because BindToConfiguration rejects visible indicators without it.
        /// </summary>
        private void AddPositionIndicators()
        {
            if (!ArePositionIndicatorsVisible.Value)
            {
                return;
            }
            var displayAxis = DisplayAxes.DataAxes[AxisType.Ultrasound];

            foreach (var positionSource in _modelConfiguration.EchoPositions)
            {
                var minimumValue = new NumericPropertyWithTolerance(positionSource, _modelConfiguration.EchoTolerance, 1);
                var maximumValue = new NumericPropertyWithTolerance(positionSource, _modelConfiguration.EchoTolerance, -1);

                var minimumLimit = new PositionIndicator(displayAxis.ReferenceAxis, Orientation.Horizontal, minimumValue, "");
                var maximumLimit = new PositionIndicator(displayAxis.ReferenceAxis, Orientation.Horizontal, maximumValue, "");

                AddPositionIndicator(minimumLimit);
                AddPositionIndicator(maximumLimit);
            }
        }

        private void OnGroupUltrasoundCorrectionTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes to other properties of the choice property are ignored.
            if (e.PropertyName == nameof(IChoiceProperty<UltrasoundCorrectionType>.Value))
            {
                UpdateUltrasoundAxis();
            }
        }

        /// <summary>
        /// Each axis takes the group's zoom/pan for its type. UpdateUltrasoundAxis runs whichever
        /// vertical axis was chosen and returns early for Amplitude. The horizontal axis then gets
        /// its span from the TFM zone or from the context selector.
        /// </summary>
        private void InitializeAxisAndCursors()
        {
            var targetGroupZooms = TargetGroup.Zooms;

            var horizontalAxisType = GetHorizontalAxisType();
            AddDataDisplayAxis(horizontalAxisType, zoomPan: targetGroupZooms.GetZoomPan(horizontalAxisType));
            
            var verticalAxisType = GetVerticalAxisType();
            AddDataDisplayAxis(verticalAxisType, zoomPan: targetGroupZooms.GetZoomPan(verticalAxisType));

            UpdateUltrasoundAxis();

            // Update horizontal axis type data
            if (IsTfm)
            {
                UpdateVolumetricIndexAxis();
            }
            else
            {
                UpdateContextAxis(horizontalAxisType);
            }
        }
    }
}
