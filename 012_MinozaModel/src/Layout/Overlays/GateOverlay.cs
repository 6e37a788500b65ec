/*
 * Keeps one gate's drawable segments and axis indicators in step with the gate, its contexts and
 * the display axes. The constructor computes the first segments, then subscribes to
 * gate-collection, gate and formation events and to the start and end of both reference axes, and
 * each of these handlers ends in UpdateSegments or, for a selection change, possibly only
 * UpdateIndicators. UpdateSegments picks a drawing mode from the gate configuration type, whether
 * the overlay follows the data cursor, and whether curved sound-path gates are shown. Each mode
 * reads positions from the positioning provider, hands new segments to SegmentsInternal and
 * refreshes the indicators. Dispose detaches the subscriptions the constructor made.
 */
namespace Minoza.Model.Layout.Overlays
{
    using System;
    using System.Collections.Generic;

    using BaseUtil.Net.Collections;
    using BaseUtil.Net.Disposable;
    using BaseUtil.Net.Utilities;
    using BaseUtil.Net.Value;
    using BaseUtil.Net.Value.Presentation;


    using Minoza.Model.Layout.Axes;
    using Minoza.Model.Tool;
    using Minoza.Model.UltrasoundTechnology;
    using Minoza.Model.UltrasoundTechnology.Gate;

    /// <summary>
    /// The gate itself is not stored; it is looked up again through CurrentContextGate on each
    /// access, so only Id ties the overlay to its gate.
    /// </summary>
    internal sealed class GateOverlay : ITwoDimensionalGate
    {
        private readonly IInternalDisplayAxis _horizontalDisplayAxis;
        private readonly IInternalDisplayAxis _verticalDisplayAxis;
        private readonly IContextGatePositioningProvider _positioningProvider;
        private readonly ISynchronizedBusinessContextAndGateList _contextAndGatesList;
        /// <summary>
        /// When false, sound-path gates are drawn like true-depth gates off the cursor, as two
        /// vertical edges; see UpdateSoundPathSegments.
        /// </summary>
        private readonly bool _displayCurvedGateInSoundPath;
        /// <summary>
        /// Read without a null check by the on-cursor drawing paths, so it must hold a context
        /// whenever DisplayOnDataCursor is true.
        /// </summary>
        private readonly IValueProperty<IContext> _currentContext;

        /// <summary>
        /// Holds the selected-context trigger and, only when DisplayOnDataCursor is set, a second
        /// trigger on _currentContext; Dispose disposes both and clears the list.
        /// </summary>
        private readonly List<PropertyChangeActionTrigger> _currentContextObserver = new List<PropertyChangeActionTrigger>();
        private readonly SimpleValueProperty<bool> _isSelected = PropertiesUtils.CreateSimpleValueProperty(false);
        private readonly SimpleValueProperty<bool> _isVisible = PropertiesUtils.CreateSimpleValueProperty(true);

        /// <summary>
        /// Owns the four triggers on the start and end of both reference axes; they are disposed
        /// together.
        /// </summary>
        private readonly DisposableComposite _observers = new DisposableComposite();
        /// <summary>
        /// Not readonly because HandleGateCollectionChanged replaces it when the gate behind Id may
        /// have changed.
        /// </summary>
        private PropertyChangeActionTrigger _synchronizationTypeObserver;

        public GateOverlay(GateID id, IInternalDisplayAxis horizontalDisplayAxis, 
            IInternalDisplayAxis verticalDisplayAxis, IContextGatePositioningProvider beamPositioningProvider, 
            ISynchronizedBusinessContextAndGateList contextAndGatesList, IValueProperty<IContext> currentContext, 
            bool displayOnDataCursor, bool displayCurvedGateInSoundPath)
        {
            if (horizontalDisplayAxis == null)
            {
                throw new ArgumentNullException(nameof(horizontalDisplayAxis));
            }

            if (verticalDisplayAxis == null)
            {
                throw new ArgumentNullException(nameof(verticalDisplayAxis));
            }

            if (beamPositioningProvider == null)
            {
                throw new ArgumentNullException(nameof(beamPositioningProvider));
            }

            if (contextAndGatesList == null)
            {
                throw new ArgumentNullException(nameof(contextAndGatesList));
            }

            Id = id;
            DisplayOnDataCursor = displayOnDataCursor;
            _horizontalDisplayAxis = horizontalDisplayAxis;
            _verticalDisplayAxis = verticalDisplayAxis;
            _positioningProvider = beamPositioningProvider;
            _contextAndGatesList = contextAndGatesList;
            _currentContext = currentContext;
            _displayCurvedGateInSoundPath = displayCurvedGateInSoundPath;

            // Every field the drawing paths read is assigned above, so this call must stay after
            // them; it runs before any subscription, and an unsupported configuration type throws
            // here with no handlers attached.
            UpdateSegments();

            _contextAndGatesList.GateCollectionChanged += HandleGateCollectionChanged;
            _contextAndGatesList.GatesChanged += HandleGatesChanged;
            _positioningProvider.FormationChanged += HandleFormationChanged;

            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_horizontalDisplayAxis.InternalReferenceAxis.Start, OnHorizontalAxisStartChanged));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_horizontalDisplayAxis.InternalReferenceAxis.End, OnHorizontalAxisEndChanged));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_verticalDisplayAxis.InternalReferenceAxis.Start, OnVerticalAxisStartChanged));
            _observers.Add(
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_verticalDisplayAxis.InternalReferenceAxis.End, OnVerticalAxisEndChanged));
            // This trigger is bound to the gate found for Id; it is rebound whenever the gate
            // collection changes.
            _synchronizationTypeObserver =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentContextGate.SynchronizationType, OnGateSynchronizationTypeChanged);

            // Reacts to the selected context ID; HandleCurrentContextChanged may update only the
            // indicators instead of redrawing.
            _currentContextObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_contextAndGatesList.Contexts.ContextSelector.SelectedContextID, HandleCurrentContextChanged));
            if (DisplayOnDataCursor)
            {
                _currentContextObserver.Add(PropertyChangeActionTriggerFactory.CreateValueActionTrigger(_currentContext, HandleContextGateChanged));
            }
        }

        /// <summary>
        /// Keyed by context ID for sound-path segments on and off the cursor, and by 0 and 1 for
        /// the true-depth layouts; Segments exposes it read-only.
        /// </summary>
        public ObservableDictionary<int, TwoDimensionalSegment> SegmentsInternal { get; } = new ObservableDictionary<int, TwoDimensionalSegment>();
       


        private IGate CurrentContextGate
        {
            get
            {
                // Resolved on every call from the group gates, so after a collection change it
                // yields whatever gate is now registered for Id.
                return _contextAndGatesList.CScanGateAccessor.ByGroupGates[Id];
            }
        }

        #region ITwoDimensionalGate

        public GateID Id { get; }
        public Color Color
        {
            get
            {
                // The gate colour comes from its start; UpdateIndicators gives it to both
                // indicators.
                return CurrentContextGate.Start.Color;
            }
        }

        public GateConfigurationType GateConfigurationType => CurrentContextGate.ConfigurationType.Value;

        public IChoiceProperty<GateSynchronizationType> GateSynchronizationType => CurrentContextGate.SynchronizationType;

        public IAxis XAxis => _horizontalDisplayAxis.ReferenceAxis;

        public IAxis YAxis => _verticalDisplayAxis.ReferenceAxis;


        public IValueProperty<bool> IsSelected => _isSelected;

        public IValueProperty<bool> IsVisible => _isVisible;
        public bool DisplayOnDataCursor { get; }
        public IObservableReadOnlyDictionary<int, TwoDimensionalSegment> Segments => SegmentsInternal;
        

        #endregion

        /// <summary>
        /// Detaches the three events and disposes every trigger so no further change redraws this
        /// overlay.
        /// </summary>
        public void Dispose()
        {

            _contextAndGatesList.GateCollectionChanged -= HandleGateCollectionChanged;
            _contextAndGatesList.GatesChanged -= HandleGatesChanged;
            _positioningProvider.FormationChanged -= HandleFormationChanged;
            _currentContextObserver.ForEach(observer => observer.Dispose());
            _currentContextObserver.Clear();
            _synchronizationTypeObserver?.Dispose();
            _observers.Dispose();
        }

      
        /// <summary>
        /// Only SoundPath and TrueDepth are drawn; any other configuration type throws
        /// NotSupportedException, also when reached from an event handler.
        /// </summary>
        public void UpdateSegments()
        {
            switch (GateConfigurationType)
            {
                case GateConfigurationType.SoundPath:
                    UpdateSoundPathSegments();
                    break;

                case GateConfigurationType.TrueDepth:
                    UpdateTrueDepthSegments();
                    break;

                default:
                    throw new NotSupportedException($"Invalid or unsupported gate configuration type '{GateConfigurationType}'.");
            }
        }

        /// <summary>
        /// Three cases: on the cursor with curved gates, one segment for the cursor's context; with
        /// curved gates off, whether on the cursor or not, the true-depth edges; otherwise one
        /// segment per context.
        /// </summary>
        private void UpdateSoundPathSegments()
        {
            if (DisplayOnDataCursor && _displayCurvedGateInSoundPath)
            {
                UpdateSoundPathOnCursor();
            }
            else if (!_displayCurvedGateInSoundPath)
            {
                UpdateTrueDepthOffCursor();
            }
            else
            {
                UpdateSoundPathOffCursor();
            }
        }
        
        /// <summary>
        /// Only the first gate position for the cursor's context is used, stored under that
        /// context's ID.
        /// </summary>
        private void UpdateSoundPathOnCursor()
        {
            var segments = new Dictionary<int, TwoDimensionalSegment>();

            var currentContextId = (int)this._currentContext.Value.ID;
            var contextGatePositions = _positioningProvider.GetContextGatePositions(currentContextId, (int)Id);

            var segment = contextGatePositions[0];
            segments.Add(currentContextId,
                new TwoDimensionalSegment
                {
                    Start = new TwoDimensionalPoint(segment.Start.X, segment.Start.Y),
                    End = new TwoDimensionalPoint(segment.End.X, segment.End.Y)
                }
            );
            UpdateIndicators(segment);

            // Unlike the off-cursor paths, the segment is published whatever the synchronization
            // type; only the indicators depend on it.
            SegmentsInternal.Swap(segments);
        }

        /// <summary>
        /// Builds one segment per context from each context's first gate position, and sets
        /// indicators only for the selected context.
        /// </summary>
        private void UpdateSoundPathOffCursor()
        {
            var segments = new Dictionary<int, TwoDimensionalSegment>();
            var currentContext = _contextAndGatesList.Contexts.ContextSelector.SelectedContextID.Value;



            foreach (var context in _contextAndGatesList.Contexts)
            {
                var id = (int)context.ID;
                var contextGatePositions = _positioningProvider.GetContextGatePositions(id, (int)Id);
                var segment = contextGatePositions[0];

                segments.Add(id,
                    new TwoDimensionalSegment
                    {
                        Start = new TwoDimensionalPoint(segment.Start.X, segment.Start.Y),
                        End = new TwoDimensionalPoint(segment.End.X, segment.End.Y)
                    }
                );
                // The selected ID is compared as a long after widening context.ID through ulong.
                if((long)(ulong)context.ID == currentContext)
                {
                    UpdateIndicators(segment);
                }
            }

            // Positions are queried and indicators updated before this check, yet a non-Pulse gate
            // ends with no segments at all.
            if (GateSynchronizationType.Value != Minoza.Model.UltrasoundTechnology.Gate.GateSynchronizationType.Pulse)
            {
                SegmentsInternal.Clear();
                return;
            }
            SegmentsInternal.Swap(segments);

        }

        private void UpdateTrueDepthSegments()
        {
            if (DisplayOnDataCursor)
            {
                UpdateTrueDepthOnCursor();
            }
            else
            {
                UpdateTrueDepthOffCursor();
            }
        }

        /// <summary>
        /// The single segment is stored under key 0, not under the context ID as in the sound-path
        /// on-cursor case.
        /// </summary>
        private void UpdateTrueDepthOnCursor()
        {
            int currentContextId =(int) _currentContext.Value.ID;
            var contextGatePositions = _positioningProvider.GetContextGatePositions(currentContextId, (int)Id);

            var segment = contextGatePositions[0];
            var segments = new Dictionary<int, TwoDimensionalSegment>
            {
                [0] = new TwoDimensionalSegment
                {
                    Start = new TwoDimensionalPoint(segment.Start.X, segment.Start.Y),
                    End = new TwoDimensionalPoint(segment.End.X, segment.End.Y)
                }
            };

            SegmentsInternal.Swap(segments);
            UpdateIndicators(segment);
        }

        /// <summary>
        /// Draws the gate as two vertical lines at the horizontal axis ends, spanning the gate's Y
        /// range. Example: an X axis from 0 to 100 and a gate from Y 12 to 30 give segment 0 from
        /// (0,12) to (0,30) and segment 1 from (100,12) to (100,30).
        /// </summary>
        private void UpdateTrueDepthOffCursor()
        {
            var currentContext = _contextAndGatesList.Contexts.ContextSelector.SelectedContextID.Value;
                var contextGatePositions = _positioningProvider.GetContextGatePositions(currentContext, (int)Id);

            var segment = contextGatePositions[0];

            // Only Pulse-synchronized gates are drawn; other types clear the segments, and
            // UpdateIndicators below then removes the indicators.
            if (GateSynchronizationType.Value != Minoza.Model.UltrasoundTechnology.Gate.GateSynchronizationType.Pulse)
            {
                SegmentsInternal.Clear();
            }
            else
            {
                var segments = new Dictionary<int, TwoDimensionalSegment>
                {
                    [0] = new TwoDimensionalSegment
                    {
                        Start = new TwoDimensionalPoint(XAxis.Start.Value, segment.Start.Y),
                        End = new TwoDimensionalPoint(XAxis.Start.Value, segment.End.Y)
                    },
                    [1] = new TwoDimensionalSegment
                    {
                        Start = new TwoDimensionalPoint(XAxis.End.Value, segment.Start.Y),
                        End = new TwoDimensionalPoint(XAxis.End.Value, segment.End.Y)
                    }
                };

                SegmentsInternal.Swap(segments);
            }

            UpdateIndicators(segment);
        }

        /// <summary>
        /// For non-Pulse gates the indicators are removed from both axes; for Pulse gates only the
        /// vertical axis gets two new ones, at the gate's start Y and end Y, and the horizontal
        /// axis is left as it is.
        /// </summary>
        private void UpdateIndicators(TwoDimensionalSegment gatePosition)
        {
            if (GateSynchronizationType.Value != Minoza.Model.UltrasoundTechnology.Gate.GateSynchronizationType.Pulse)
            {
                _horizontalDisplayAxis.InternalElements.RemoveIndicators();
                _verticalDisplayAxis.InternalElements.RemoveIndicators();
            }
            else
            {
                var minimumIndicator = new AxisIndicator(Color)
                {
                    Position =
                    {
                        Value = gatePosition.Start.Y
                    }
                }; 
                var maximumIndicator = new AxisIndicator(Color)

                {
                    Position =
                    {
                        Value = gatePosition.End.Y
                    }
                };
                _verticalDisplayAxis.InternalElements.SwapIndicators(new[] { minimumIndicator, maximumIndicator });
            }
        }

        /// <summary>
        /// The gate behind Id may be a different object now, so the synchronization-type trigger is
        /// disposed and rebound to it before redrawing.
        /// </summary>
        private void HandleGateCollectionChanged(object sender, EventArgs e)
        {
            _synchronizationTypeObserver?.Dispose();
            _synchronizationTypeObserver =
                PropertyChangeActionTriggerFactory.CreateValueActionTrigger(CurrentContextGate.SynchronizationType, OnGateSynchronizationTypeChanged);
            UpdateSegments();
        }

        private void HandleGatesChanged(object sender, EventArgs e)
        {
            UpdateSegments();
        }

        private void HandleFormationChanged(object sender, EventArgs e)
        {
            UpdateSegments();
        }

        private void HandleContextGateChanged(IContext context)
        {
            UpdateSegments();
        }

        private void HandleCurrentContextChanged(int currentContextId)
        {
            // In curved sound-path mode off the cursor, segments already exist for every context,
            // so a selection change only moves the indicators to the newly selected context; every
            // other mode redraws fully.
            if(_displayCurvedGateInSoundPath && !DisplayOnDataCursor && GateConfigurationType == GateConfigurationType.SoundPath)
            {
                var contextGatePositions =
                    _positioningProvider.GetContextGatePositions(currentContextId, (int)Id);
                var segment = contextGatePositions[0];
                UpdateIndicators(segment);
            }
            else 
            {
                UpdateSegments();
            }
        
        }

        private void OnGateSynchronizationTypeChanged(GateSynchronizationType value)
        {
            UpdateSegments();
        }

        /// <summary>
        /// The four axis handlers ignore the new value and redraw, since the true-depth edges take
        /// their X from XAxis start and end.
        /// </summary>
        private void OnHorizontalAxisStartChanged(double value)
        {
            UpdateSegments();
        }

        private void OnHorizontalAxisEndChanged(double value)
        {
            UpdateSegments();
        }

        private void OnVerticalAxisStartChanged(double value)
        {
            UpdateSegments();
        }

        private void OnVerticalAxisEndChanged(double value)
        {
            UpdateSegments();
        }
    }
}
