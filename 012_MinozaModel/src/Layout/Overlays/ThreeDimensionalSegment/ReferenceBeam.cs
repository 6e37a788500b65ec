/*
 * Draws the reference beam as a single polyline overlay. The selected context ID is used as an
 * index into the group's ray-tracing lines, and that beam's legs become Start/End vertex pairs
 * converted from metres. Visibility requires a scanning scene, a visible visualization, the
 * group's display-reference-beam flag and a supported formation. The same index, or null when
 * hidden, is passed to the ray-tracing accessor. Changes to units, formation, visibility, the
 * display flag, the beam list or the selected context rebuild the segments and raise Changed.
 */
namespace Minoza.Model.Layout.Overlays.ThreeDimensionalSegment
{
    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;

    using Minoza.Model.Specimen;

    using Minoza.Model.Data;
    using Minoza.Model.Display.Colors;
    using Minoza.Model.Display.RayTracing;
    using Minoza.Model.Layout.Controls;
    using Minoza.Model.Tool.Converter;
    using Minoza.Model.UltrasoundTechnology;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Unit;
    using BaseUtil.Net.Value.Presentation;

    using MinozaBaseModel = global::Minoza.Model;
    using MinozaBusinessCore = global::Minoza.BusinessCore;
    using MinozaBusinessCoreData = global::Minoza.BusinessCore.Data;
    using MinozaDisplay = Minoza.Model.Display;
    using MinozaModelData = global::Minoza.Model.Data;
    using MinozaModelsSpecimen = global::Minoza.Model.Specimen;

    internal sealed partial class ReferenceBeam : IReferenceBeam
    {
        #region Fields

        private readonly global::Minoza.Model.Display.IInternalFormationVisualization _visualization;
        private readonly IChoiceProperty<FormationType> _formationType;
        private readonly UnitSystemConverter _unitSystemConverter;
        private readonly VolumePositionUnitConverter _volumePositionUnitConverter;
        private readonly IRayTracingAccessor _rayTracingAccessor;
        private readonly SceneType _sceneType;
        private readonly List<IReadOnlyList<VolumePosition>> _segmentPositions = new List<IReadOnlyList<VolumePosition>>();
        /// <summary>
        /// Current ray-tracing lines, one list of A-scan legs per beam; null when the group has no
        /// business phased-array group.
        /// </summary>
        private IObservableReadOnlyList<IReadOnlyList<MinozaBusinessCoreData.IAScanLeg>> _beams;
        /// <summary>
        /// Replaced whenever the formation type changes, with the selection handler moved to the
        /// new selector.
        /// </summary>
        private IContextSelector _contextSelector;
        /// <summary>
        /// Selected context ID used directly as an index into _beams; 0 when no selector exists.
        /// </summary>
        private int _referenceBeamId;

        #endregion

        #region Constructors

        /// <summary>
        /// Steps run in dependency order: visibility, then the beam list, then the accessor update
        /// and segment build, which both read IsVisible, _beams and _referenceBeamId.
        /// </summary>
        public ReferenceBeam(
            global::Minoza.Model.Display.IInternalFormationVisualization visualization,
            global::Minoza.Model.Display.RayTracing.IRayTracingAccessor rayTracingAccessor,
           SceneType sceneType)
        {
            _visualization = visualization ?? throw new ArgumentNullException(nameof(visualization));
            // May be null; UpdateRayTracingReferenceBeam then skips the accessor.
            _rayTracingAccessor = rayTracingAccessor;
            _sceneType = sceneType;


            _formationType = visualization.InternalGroup.FormationSettings.Type;

            _contextSelector = _visualization.InternalGroup.InternalContexts?.ContextSelector;

            _referenceBeamId = _contextSelector?.SelectedContextID.Value ?? 0;

            // Positions are converted from metres; the converter's UnitSystemChanged event
            // triggers a rebuild.
            _unitSystemConverter = new UnitSystemConverter(UnitType.Meter);
            _volumePositionUnitConverter = new VolumePositionUnitConverter(_unitSystemConverter);

            UpdateIsVisible();
            SetBeams();
            UpdateRayTracingReferenceBeam();
            UpdateSegmentPositions();
            SubscribeToEvents();
        }

        #endregion

        #region Destructor

        /// <summary>
        /// Handlers are detached before the fields are nulled, so the old beam list and selector
        /// are the ones unsubscribed.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromEvents();
            _segmentPositions.Clear();

            _contextSelector = null;
            _beams = null;

            _referenceBeamId = 0;
            IsVisible = false;
        }

        #endregion

        #region Interface IReferenceBeam

        public Color Color => UltrasoundColors.ReferenceBeamColor;

        public int RenderOrder => 1100;

        public bool IsVisible { get; private set; }

        public IReadOnlyList<IReadOnlyList<VolumePosition>> SegmentPositions => _segmentPositions;

        /// <summary>
        /// Null when the group has no context selector.
        /// </summary>
        public IContext CurrentContext => _contextSelector?.Contexts.Value;

        #endregion

        #region Interface IThreeDimensionalSegment

        public event Action Changed;

        #endregion

        #region Operations

        /// <summary>
        /// All four conditions must hold; the formation check here does not look at the probe or
        /// transceiver mode as NearField's does.
        /// </summary>
        private void UpdateIsVisible()
        {
            IsVisible = _sceneType == SceneType.Scanning &&
                        _visualization.IsVisible &&
                        _visualization.InternalGroup.DisplayReferenceBeam &&
                        IsFormationCompatible();
        }

        /// <summary>
        /// Reads the group's current lines and moves the collection handler from the old list to
        /// the new one; the same instance is left untouched.
        /// </summary>
        private void SetBeams()
        {
            var newBeams = _visualization.InternalGroup.BusinessPhasedArrayConventionalGroup?.RayTracing.Lines;
            if (ReferenceEquals(_beams, newBeams))
            {
                return;
            }

            if (_beams is not null)
            {
                _beams.CollectionChanged -= OnBeamsChanged;
            }

            _beams = newBeams;

            if (_beams is not null)
            {
                _beams.CollectionChanged += OnBeamsChanged;
            }
        }

        private void UpdateSegmentPositions()
        {
            // Cleared first so a hidden beam leaves an empty overlay that is still announced
            // through Changed.
            _segmentPositions.Clear();
            if (IsVisible)
            {
                var positions = new List<VolumePosition>();
                // Assumes _beams is set and _referenceBeamId is a valid beam index whenever
                // IsVisible is true.
                foreach (var beamSection in _beams[_referenceBeamId])
                {
                    // Each leg adds two vertices, so consecutive pairs form the drawn segments.
                    positions.Add(_volumePositionUnitConverter.Convert(beamSection.Start));
                    positions.Add(_volumePositionUnitConverter.Convert(beamSection.End));
                }

                _segmentPositions.Add(positions);
            }

            RaiseChangedEvent();
        }

        private void RaiseChangedEvent()
        {
            Changed?.Invoke();
        }

        /// <summary>
        /// The same phased-array formations as the near field: linear, linear at zero, compound
        /// and sectorial.
        /// </summary>
        private bool IsFormationCompatible()
        {
            return _formationType.Value is FormationType.Linear or FormationType.LinearAtZero
                or FormationType.Compound or FormationType.Sectorial;
        }

        #endregion

        #region Configuration

        private void UpdateRayTracingReferenceBeam()
        {
            // Passes null while hidden so no beam is marked as the reference.
            _rayTracingAccessor?.SetReferenceBeam(IsVisible ? (int?)_referenceBeamId : null);
        }

        #endregion

        #region Events

        private void SubscribeToEvents()
        {
            _unitSystemConverter.UnitSystemChanged += OnUnitSystemChanged;
            _formationType.PropertyChanged += OnFormationTypeChanged;

            _visualization.IsVisibleChanged += OnVisibilityChanged;
            _visualization.InternalGroup.DisplayReferenceBeamChanged += OnDisplayReferenceBeamChanged;

            if (_beams is not null)
            {
                _beams.CollectionChanged += OnBeamsChanged;
            }

            if (_contextSelector is not null)
            {
                _contextSelector.SelectedContextID.PropertyChanged += OnSelectedContextIDChanged;
            }
        }

        private void UnsubscribeFromEvents()
        {
            _unitSystemConverter.UnitSystemChanged -= OnUnitSystemChanged;
            _formationType.PropertyChanged -= OnFormationTypeChanged;

            _visualization.IsVisibleChanged -= OnVisibilityChanged;
            _visualization.InternalGroup.DisplayReferenceBeamChanged -= OnDisplayReferenceBeamChanged;

            if (_beams is not null)
            {
                _beams.CollectionChanged -= OnBeamsChanged;
            }

            if (_contextSelector is not null)
            {
                _contextSelector.SelectedContextID.PropertyChanged -= OnSelectedContextIDChanged;
            }
        }

        private void OnUnitSystemChanged(object sender, EventArgs e)
        {
            UpdateSegmentPositions();
        }

        private void OnFormationTypeChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of the chosen formation matter.
            if (e.PropertyName != "Value")
            {
                return;
            }

            // Old context selector
            if (_contextSelector is not null)
            {
                _contextSelector.SelectedContextID.PropertyChanged -= OnSelectedContextIDChanged;
            }

            // Beams and visibility are refreshed before the new selector is read, and the accessor
            // and segments are updated only after _referenceBeamId is reset, so they use the new
            // group state.
            SetBeams();
            UpdateIsVisible();

            // New context selector
            _contextSelector = _visualization.InternalGroup.InternalContexts?.ContextSelector;

            _referenceBeamId = _contextSelector?.SelectedContextID.Value ?? 0;

            // Update
            UpdateRayTracingReferenceBeam();
            UpdateSegmentPositions();

            if (_contextSelector is not null)
            {
                // Resubscribed after the rebuild so later selections on the new selector drive
                // OnSelectedContextIDChanged.
                _contextSelector.SelectedContextID.PropertyChanged += OnSelectedContextIDChanged;
            }
        }

        private void OnVisibilityChanged()
        {
            // Visibility is recomputed first because both following calls depend on it.
            UpdateIsVisible();
            UpdateRayTracingReferenceBeam();
            UpdateSegmentPositions();
        }

        private void OnDisplayReferenceBeamChanged()
        {
            // The display flag feeds IsVisible, so it shares the visibility path.
            OnVisibilityChanged();
        }

        private void OnBeamsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When hidden the segment list is already empty, so changes are ignored until
            // visibility returns.
            if (IsVisible)
            {
                UpdateSegmentPositions();
            }
        }

        private void OnSelectedContextIDChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != "Value")
            {
                return;
            }

            // The new ID is taken as the beam index; the accessor is updated before the segments
            // are rebuilt.
            _referenceBeamId = _contextSelector.SelectedContextID.Value;
            UpdateRayTracingReferenceBeam();
            UpdateSegmentPositions();
        }

        #endregion
    }
}
