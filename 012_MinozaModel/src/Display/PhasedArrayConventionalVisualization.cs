/*
 * Keeps a display copy of the beam ray tracing and focal points for the formation's current type,
 * and raises an event each time either list is rebuilt. UpdateContexts attaches to a context
 * collection. Each change to that collection picks the ray-tracing accessor again from the
 * formation type, rebuilds both lists and moves the handlers on the accessor's Lines and
 * FocalPoints collections to the new accessor. A change to one of those collections rebuilds only
 * its own list. The class also owns a TOFD visualization and a reference beam, which are created
 * in the constructor and disposed with it.
 */
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Data;
using Minoza.Model.Display.RayTracing;
using Minoza.Model.Layout;
using Minoza.Model.Layout.Controls;
using Minoza.Model.Layout.Overlays.ThreeDimensionalSegment;
using Minoza.Model.UltrasoundTechnology;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;

namespace Minoza.Model.Display
{
    internal sealed class PhasedArrayConventionalVisualization : IPhasedArrayConventionalVisualization, IDisposable
    {
        /// <summary>
        /// Both lists are cleared and refilled in place, and the properties return these same
        /// instances, so a caller holding the IReadOnlyList sees the new contents rather than an
        /// old copy.
        /// </summary>
        private readonly List<IBeamRayTracing> _beamsRayTracing = new List<IBeamRayTracing>();
        private readonly List<VolumePosition> _focalPoints = new List<VolumePosition>();

        private readonly IFormationSettings _formationSettings;

        private readonly TimeOfFlightDiffractionVisualization _timeOfFlightDiffractionVisualization;

        private IContextCollection _currentContexts;
        private readonly ReferenceBeam _referenceBeam;

        /// <summary>
        /// The accessor whose collections are currently subscribed to, or null. Unsubscribing reads
        /// this field, so it must still hold the subscribed instance when the handlers are removed.
        /// </summary>
        private IRayTracingAccessor _rayTracingAccessor;

        public event Action BeamsRayTracingChanged;
        public event Action FocalPointsChanged;

        public IReadOnlyList<IBeamRayTracing> BeamsRayTracing => _beamsRayTracing;
        public ITimeOfFlightDiffractionVisualization TimeOfFlightDiffraction => _timeOfFlightDiffractionVisualization;
        public IReadOnlyList<VolumePosition> FocalPoints => _focalPoints;
        public IThreeDimensionalSegment ReferenceBeam => _referenceBeam;
        public IReferenceBeam InternalReferenceBeam => _referenceBeam;

        /// <summary>
        /// No ray tracing is built here, so BeamsRayTracing and FocalPoints stay empty until
        /// UpdateContexts is first called.
        /// </summary>
        public PhasedArrayConventionalVisualization(IInternalFormationVisualization formationVisualization, SceneType sceneType)
        {
            formationVisualization.ThrowIfNull(nameof(formationVisualization));

            var internalFormationSettings = formationVisualization.InternalGroup.InternalFormationSettings;
            _formationSettings = internalFormationSettings;

            _timeOfFlightDiffractionVisualization = new TimeOfFlightDiffractionVisualization(internalFormationSettings);
            _referenceBeam = new Minoza.Model.Layout.Overlays.ThreeDimensionalSegment.ReferenceBeam(formationVisualization, null, sceneType);
        }

        /// <summary>
        /// The owned children are disposed first, then the handlers are removed from the accessor
        /// and the context collection so those sources stop calling into this instance.
        /// </summary>
        public void Dispose()
        {
            _timeOfFlightDiffractionVisualization.Dispose();
            _referenceBeam.Dispose();

            UnregisterFromRayTracingAccessorEvents();
            UnregisterCurrentContextCollectionEvent();
        }

        /// <summary>
        /// Detaching from the old collection before the field is replaced keeps the old collection
        /// from triggering rebuilds. A null collection gets no subscription, but the lists are
        /// still rebuilt.
        /// </summary>
        public void UpdateContexts(IContextCollection contextCollection)
        {
            UnregisterCurrentContextCollectionEvent();

            _currentContexts = contextCollection;

            RegisterCurrentContextCollectionEvent();
            UpdateBeamsRayTracing();
        }

        /// <summary>
        /// With a null accessor the list stays empty. BeamsRayTracingChanged is raised in every
        /// case, even when the contents are the same.
        /// </summary>
        internal void UpdateBeamsRayTracing(IRayTracingAccessor rayTracingAccessor)
        {
            _beamsRayTracing.Clear();

            if (rayTracingAccessor != null)
            {
                var beamRayTracings = CreateBeamRayTracings(rayTracingAccessor);
                _beamsRayTracing.AddRange(beamRayTracings);
            }

            BeamsRayTracingChanged?.Invoke();
        }

        /// <summary>
        /// Order matters. Unsubscribing reads the old accessor before the switch overwrites it, and
        /// the new accessor is subscribed only after both lists are rebuilt from it. The formation
        /// type is read only here, so a type change shows up only on the next context change.
        /// </summary>
        private void UpdateBeamsRayTracing()
        {
            var type = _formationSettings.Type.Value;

            UnregisterFromRayTracingAccessorEvents();

            switch (type)
            {
                case FormationType.Sectorial:
                {
                    _rayTracingAccessor = _formationSettings.Sectorial.Value.RayTracing;
                    break;
                }
                case FormationType.Compound:
                {
                    _rayTracingAccessor = _formationSettings.Compound.Value.RayTracing;
                    break;
                }
                case FormationType.Conventional:
                {
                    _rayTracingAccessor = _formationSettings.Conventional.Value.RayTracing;
                    break;
                }
                // These three types share the linear formation's ray tracing.
                case FormationType.Linear:
                case FormationType.LinearAtZero:
                case FormationType.CouplingCheck:
                {
                    _rayTracingAccessor = _formationSettings.Linear.Value.RayTracing;
                    break;
                }
                // Any other type, such as TotalFocusingMethod, leaves the accessor null, so both
                // lists end up empty and no collection events are subscribed.
                default:
                {
                    _rayTracingAccessor = null;
                    break;
                }
            }

            UpdateBeamsRayTracing(_rayTracingAccessor);
            UpdateFocalPoints();
            RegisterToRayTracingAccessorEvents();
        }

        private void RegisterToRayTracingAccessorEvents()
        {
            if (_rayTracingAccessor == null)
            {
                return;
            }

            _rayTracingAccessor.Lines.CollectionChanged += OnRayTracingLinesCollectionChanged;
            _rayTracingAccessor.FocalPoints.CollectionChanged += OnRayTracingFocalPointsCollectionChanged;
        }

        private void UnregisterFromRayTracingAccessorEvents()
        {
            if (_rayTracingAccessor == null)
            {
                return;
            }

            _rayTracingAccessor.Lines.CollectionChanged -= OnRayTracingLinesCollectionChanged;
            _rayTracingAccessor.FocalPoints.CollectionChanged -= OnRayTracingFocalPointsCollectionChanged;
        }

        /// <summary>
        /// Copies the accessor's focal points at this moment. Later changes reach this list only
        /// through OnRayTracingFocalPointsCollectionChanged.
        /// </summary>
        private void UpdateFocalPoints()
        {
            _focalPoints.Clear();

            if (_rayTracingAccessor != null)
            {
                _focalPoints.AddRange(_rayTracingAccessor.FocalPoints);
            }

            FocalPointsChanged?.Invoke();
        }

        private void OnContextsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateBeamsRayTracing();
        }

        /// <summary>
        /// Any change to Lines (add, remove or reset) rebuilds the whole beam list. The event
        /// arguments are not used.
        /// </summary>
        private void OnRayTracingLinesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateBeamsRayTracing(_rayTracingAccessor);
        }

        private void OnRayTracingFocalPointsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateFocalPoints();
        }

        private void RegisterCurrentContextCollectionEvent()
        {
            if (_currentContexts == null)
            {
                return;
            }

            _currentContexts.CollectionChanged += OnContextsCollectionChanged;
        }

        private void UnregisterCurrentContextCollectionEvent()
        {
            if (_currentContexts == null)
            {
                return;
            }

            _currentContexts.CollectionChanged -= OnContextsCollectionChanged;
        }

        /// <summary>
        /// The spread is read once and shared by every beam. For example, three entries in Lines
        /// give three BeamRayTracing objects with the same spread. Select is lazy, but AddRange
        /// enumerates it right away.
        /// </summary>
        private static IEnumerable<BeamRayTracing> CreateBeamRayTracings(IRayTracingAccessor rayTracingAccessor)
        {
            var spread = rayTracingAccessor.BeamSpread;

            return rayTracingAccessor.Lines.Select(lines => new BeamRayTracing(lines, spread));
        }
    }
}
