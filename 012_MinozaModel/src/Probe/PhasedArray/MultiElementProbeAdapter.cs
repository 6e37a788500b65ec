/*
 * Wraps a phased array probe builder, made by the factory and optionally seeded from an existing
 * probe, and exposes transducer, receiver, wedge and element-creation views of it, each built
 * lazily on first access. An editable adapter forces the builder in its constructor, builds the
 * probe solids and subscribes to change events from the transducer view, and from the receiver
 * view for dual probes. A shape change rebuilds the solids before Changed is raised. Pulser
 * element-quantity and receiver first-element changes are relayed between the two views so each
 * can refresh its limits. BuildPhasedArrayProbe snapshots the builder for equality, cloning and
 * integrated-wedge extraction.
 */
using System;
using Minoza.Model.Probe.PhasedArray.Transducer;
using Minoza.Model.Probe.PhasedArray.Wedge;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;
using JetBrains.Annotations;

namespace Minoza.Model.Probe.PhasedArray
{
    /// <summary>
    /// This adapter maps the phased array probe builder to the transducer, receiver and wedge adapters,
    /// and builds the probe solids when the transducer shape changes.
    /// </summary>
    internal class MultiElementProbeAdapter : ProbeAdapter
    {
        /// <summary>
        /// Kept so that sibling wedge adapters can be created with the same factory.
        /// </summary>
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        
        /// <summary>
        /// Lazy so the probe getter is called only on first use; a read-only adapter that is never
        /// queried never builds its probe.
        /// </summary>
        private readonly Lazy<IPhasedArrayProbeBuilder> _phasedArrayProbeBuilder;
        
        private readonly Lazy<MultiElementTransducer> _multiElementTransducer;
        
        /// <summary>
        /// Created on first access whatever the probe type; UpdateUnitSystem, for example, forces
        /// it.
        /// </summary>
        private readonly Lazy<MultiElementTransducer> _multiElementReceiver;
        
        /// <summary>
        /// Its value is null when the probe has no integrated wedge, as is the dual wedge's.
        /// </summary>
        private readonly Lazy<MultiElementWedge> _multiElementWedge;

        private readonly Lazy<MultiElementDualWedge> _multiElementDualWedge;

        private readonly Lazy<ElementCreationParameters> _elementCreationParameters;

        /// <summary>
        /// Stays null for read-only adapters because the constructor returns before
        /// CreateProbeSolids; otherwise it is replaced on every shape change.
        /// </summary>
        private IProbeSolids _probeSolids;

        /// <summary>
        /// Wedge views and wedge adapters read this field when they are created, so they get
        /// whatever unit system is current at that moment.
        /// </summary>
        private UnitSystem _unitSystem;

        public override IMultiElementTransducer MultiElementTransducer =>_multiElementTransducer.Value;

        public override IMultiElementTransducer MultiElementReceiver => _multiElementReceiver.Value;

        public override IMultiElementWedge MultiElementWedge => _multiElementWedge.Value;

        public override IMultiElementDualWedge MultiElementDualWedge => _multiElementDualWedge.Value;
        
        public override IElementCreationParameters ElementCreationParameters => _elementCreationParameters.Value;

        public override IProbeSolids ProbeSolids => _probeSolids;

        public override event ProbeChanged Changed;

        public MultiElementProbeAdapter(IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
                                        [CanBeNull] Func<PhasedArrayProbe> probeGetter,
                                        ProbeKey probeKey,
                                        bool isReadOnly,
                                        Predicate<ProbeKey> validateProbeKey,
                                        UnitSystem unitSystem)
            : base(probeKey, isReadOnly, validateProbeKey)
        {
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory ?? 
                                                  throw new ArgumentNullException(nameof(phasedArrayEquipmentBuilderFactory));
            _unitSystem = unitSystem;

            _phasedArrayProbeBuilder = new Lazy<IPhasedArrayProbeBuilder>(() => InitializeBuilder(probeGetter));
            
            // Only the pulser view gets the element-quantity callback; the receiver view below
            // passes null there and supplies the first-element callback instead.
            _multiElementTransducer = new Lazy<MultiElementTransducer>(() => new MultiElementTransducer(_phasedArrayProbeBuilder.Value.TransducerBuilder,
                                                                                                  IsReadOnly,
                                                                                                  unitSystem,
                                                                                                        OnPulserElementQuantityChanged));
            
            _multiElementReceiver = new Lazy<MultiElementTransducer>(() => new MultiElementTransducer(_phasedArrayProbeBuilder.Value.ReceiverBuilder,
                                                                                                  IsReadOnly,
                                                                                                  unitSystem,
                                                                                                    null,
                                                                                                  OnFirstElementNumberChanged));

            _multiElementWedge = new Lazy<MultiElementWedge>(InitializeWedge);
            _multiElementDualWedge = new Lazy<MultiElementDualWedge>(InitializeDualWedge);

            _elementCreationParameters = new Lazy<ElementCreationParameters>(InitializeElementCreationParameters);
            
            // Read-only adapters skip solids and subscriptions, so they never raise Changed.
            if (isReadOnly)
            {
                return;
            }
            
            CreateProbeSolids();

            _multiElementTransducer.Value.Changed += OnTransducerChanged;
            
            // Receiver changes matter only for dual probes, whose solids include the receiver.
            if (_phasedArrayProbeBuilder.Value.Type.Value == ProbeType.Dual)
            {
                _multiElementReceiver.Value.Changed += OnTransducerChanged;
            }
        }

        /// <summary>
        /// A receiver builder is passed only for dual phased array keys, which decides whether
        /// receiver mirroring can be read or set.
        /// </summary>
        private ElementCreationParameters InitializeElementCreationParameters()
        {
            IPhasedArrayTransducerBuilder transducerBuilder = _phasedArrayProbeBuilder.Value.TransducerBuilder;
            
            IPhasedArrayTransducerBuilder receiverBuilderOrNull = ProbeKey.IsDualPhasedArray() 
                                                                  ? _phasedArrayProbeBuilder.Value.ReceiverBuilder 
                                                                  : null;
            
            return new ElementCreationParameters(transducerBuilder, receiverBuilderOrNull);
        }

        /// <summary>
        /// Returns a read-only wedge adapter seeded from a snapshot of this probe, of the dual kind
        /// when the configuration is dual phased array and the single kind otherwise; it has no
        /// probe getter and no key validator.
        /// </summary>
        public ProbeAdapter CreateWedgeAdapterFromIntegratedWedge()
        {
            if (ProbeKey.ProbeConfigurationType.IsDualPhasedArray())
            {
                var multiElementDualWedgeAdapter = new MultiElementDualWedgeAdapter(_phasedArrayEquipmentBuilderFactory,
                                                                                    null,
                                                                                    ProbeKey,
                                                                                    true,
                                                                                    null,
                                                                                    _unitSystem);
                
                multiElementDualWedgeAdapter.UpdateBuilderFromBusiness(BuildPhasedArrayProbe());

                return multiElementDualWedgeAdapter;
            }
            else
            {
                var multiElementWedgeAdapter = new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory, 
                                                                            null, 
                                                                            ProbeKey, 
                                                                            true, 
                                                                            null,
                                                                            _unitSystem);
                
                multiElementWedgeAdapter.UpdateBuilderFromBusiness(BuildPhasedArrayProbe());

                return multiElementWedgeAdapter;
            }
        }

        /// <summary>
        /// Requires base equality and a MultiElementProbeAdapter on the other side, then compares
        /// freshly built probes, so every call builds two probes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var otherMultiElementProbeAdapter = obj as MultiElementProbeAdapter;
            
            if (otherMultiElementProbeAdapter == null)
            {
                return false;
            }

            return BuildPhasedArrayProbe().Equals(otherMultiElementProbeAdapter.BuildPhasedArrayProbe());
        }

        public override int GetHashCode()
        {
            // Depends only on the base hash; since Equals first demands base equality, equal
            // adapters share a hash as long as the base pair is consistent.
            return base.GetHashCode() * 3079; 
        }

        internal override PhasedArrayProbe BuildPhasedArrayProbe()
        {
            return _phasedArrayProbeBuilder.Value.BuildResult();
        }

        protected override bool GetIsIntegratedWedge()
        {
            return _phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value;
        }

        /// <summary>
        /// Orientation is editable only when the wedge is integrated, because only then does it
        /// live in the probe builder.
        /// </summary>
        protected override bool IsMultiElementTransducerOrientationReadOnly()
        {
            return !_phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value;
        }

        protected override TransducerOrientation GetTransducerOrientation()
        {
            if (_phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value)
            {
                return _phasedArrayProbeBuilder.Value.Orientation.Value;
            }
            
            return base.GetTransducerOrientation();
        }

        /// <summary>
        /// The base value is kept in sync only without an integrated wedge, but the builder is
        /// always written.
        /// </summary>
        protected override void SetTransducerOrientation(TransducerOrientation transducerOrientation)
        {
            if (!_phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value)
            {
                base.SetTransducerOrientation(transducerOrientation);
            }
            
            _phasedArrayProbeBuilder.Value.Orientation.Value = transducerOrientation;
        }

        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // Snapshot taken now, so later edits to this adapter do not reach the clone; the clone
            // always starts in metric units regardless of the current unit system.
            PhasedArrayProbe probe = _phasedArrayProbeBuilder.Value.BuildResult();
            return new MultiElementProbeAdapter(
                _phasedArrayEquipmentBuilderFactory,
                () => probe,
                ProbeKey,
                isReadOnly,
                validateProbeKey,
                UnitSystem.Metric);
        }

        [ThrowsException(typeof(InvalidOperationException))]
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey,
                                             IConventionalEquipmentBuilderFactory equipmentBuilderFactory,
                                             bool isReadOnly,
                                             bool limitToDeviceCapability)
        {
            // Phased array probes can only be cloned through the phased array factory.
            throw new InvalidOperationException("Cannot clone phased array probe with conventional factory.");
        }

        /// <summary>
        /// Model and series go to the base and to both pulser and receiver builders, even for
        /// non-dual probes.
        /// </summary>
        protected override void SetModel(string model)
        {
            base.SetModel(model);
            _phasedArrayProbeBuilder.Value.TransducerBuilder.Model.Value = model;
            _phasedArrayProbeBuilder.Value.ReceiverBuilder.Model.Value = model;
        }

        protected override void SetSerie(string serie)
        {
            base.SetSerie(serie);
            _phasedArrayProbeBuilder.Value.TransducerBuilder.Serie.Value = serie;
            _phasedArrayProbeBuilder.Value.ReceiverBuilder.Serie.Value = serie;
        }

        /// <summary>
        /// The identifier is written only to the pulser builder.
        /// </summary>
        protected override void SetUserDefinedIdentifier(string userDefinedIdentifier)
        {
            base.SetUserDefinedIdentifier(userDefinedIdentifier);
            _phasedArrayProbeBuilder.Value.TransducerBuilder.UserDefinedIdentifier.Value = userDefinedIdentifier;
        }

        /// <summary>
        /// Builds a fresh builder from the factory; for an existing probe, the probe's pulser and
        /// receiver configuration types are overwritten with the key's before initializing, which
        /// changes the object the getter returned.
        /// </summary>
        private IPhasedArrayProbeBuilder InitializeBuilder(Func<PhasedArrayProbe> probeGetter)
        {
            IPhasedArrayProbeBuilder phasedArrayProbeBuilder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeKey.ProbeConfigurationType, false);
            
            if (probeGetter == null) // new probe
            {
                return phasedArrayProbeBuilder;
            }

            PhasedArrayProbe probe = probeGetter();
            
            probe.Pulser.ProbeConfigurationType = ProbeKey.ProbeConfigurationType;
            probe.Receiver.ProbeConfigurationType = ProbeKey.ProbeConfigurationType;
            
            phasedArrayProbeBuilder.Initialize(probe, !IsReadOnly);
            
            return phasedArrayProbeBuilder;
        }

        /// <summary>
        /// Null when the probe has no integrated wedge; callers of MultiElementWedge must allow for
        /// that.
        /// </summary>
        private MultiElementWedge InitializeWedge()
        {
            if (!_phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value)
            {
                return null;
            }
            
            return new MultiElementWedge(_phasedArrayProbeBuilder.Value, IsReadOnly, _unitSystem);
        }

        private MultiElementDualWedge InitializeDualWedge()
        {
            if (!_phasedArrayProbeBuilder.Value.IsIntegratedWedge.Value)
            {
                return null; 
            }

            return new MultiElementDualWedge(_phasedArrayProbeBuilder.Value, IsReadOnly, _unitSystem);
        }

        /// <summary>
        /// Shared by the pulser and receiver views; solids are rebuilt before listeners hear of the
        /// change, so they see up-to-date geometry.
        /// </summary>
        private void OnTransducerChanged(bool shapeChanged)
        {
            if (shapeChanged)
            {
                CreateProbeSolids();
            }

            Changed?.Invoke(shapeChanged);
        }

        private void OnPulserElementQuantityChanged()
        {
            // A change in pulser element quantity tells the receiver its first element changed,
            // since it can shift where the receiver's elements start.
            _multiElementReceiver.Value.NotifyFirstElementChanged();
        }

        private void OnFirstElementNumberChanged()
        {
            // Both views refresh their maximum element quantity, because the receiver's first
            // element number bounds how many elements each side can have.
            _multiElementTransducer.Value.ElementQuantityMaximumChanged();
            _multiElementReceiver.Value.ElementQuantityMaximumChanged();
        }

        /// <summary>
        /// Builds the pulser, refreshes its element views and moves its shape to the pulser's
        /// reference points. For dual probes it also builds the receiver offset along the scan axis
        /// and aligns it with the pulser's reference points. Indicators and solids are then rebuilt
        /// from the shared geometry, whose receiver is null for non-dual probes.
        /// </summary>
        private void CreateProbeSolids()
        {
            var phasedArrayProbeBuilder = _phasedArrayProbeBuilder.Value;
            var transducerBuilder = phasedArrayProbeBuilder.TransducerBuilder;
            
            PhasedArrayTransducer phasedArrayTransducer = transducerBuilder.BuildResult();
            
            _multiElementTransducer.Value.UpdateElements(phasedArrayTransducer.Elements);
            phasedArrayTransducer.Shape.SetTransformation( // Align overall transducer shape
                                                          0, 
                                                          transducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value, 
                                                          transducerBuilder.SecondaryAxisBuilder.ReferencePoint.Value, 
                                                          0);

            IPhasedArrayTransducer phasedArrayReceiver = null;

            if (phasedArrayProbeBuilder.Type.Value == ProbeType.Dual)
            {
                IPhasedArrayAxisLayoutBuilder secondaryAxisLayoutBuilder = transducerBuilder.SecondaryAxisBuilder;
                
                // The offset is one element length past the pulser's elements, e.g. length 0.5
                // with 16 elements gives 0.5 * 17 = 8.5.
                double offset = secondaryAxisLayoutBuilder.ElementLength.Value * (secondaryAxisLayoutBuilder.ElementQuantity.Value + 1);
                phasedArrayProbeBuilder.ReceiverBuilder.SetScanOffset(offset);
                phasedArrayReceiver = phasedArrayProbeBuilder.ReceiverBuilder.BuildResult();
                
                _multiElementReceiver.Value.UpdateElements(phasedArrayReceiver.Elements);
                phasedArrayReceiver.Shape.SetTransformation( // Align overall receiver shape
                                                            0,
                                                            transducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value,
                                                            secondaryAxisLayoutBuilder.ReferencePoint.Value,
                                                            0);
            }

            var probeGeometry = new ProbeGeometry(phasedArrayTransducer, phasedArrayReceiver);

            // Indicators use the pulser shape's transform just set above, so they follow the
            // reference-point alignment.
            _multiElementTransducer.Value.UpdateIndicators(phasedArrayTransducer.Shape.Transform.Value,
                                                            phasedArrayProbeBuilder.Type.Value,
                                                            probeGeometry);

            _probeSolids = new ProbeSolids(probeGeometry); 
        }

        /// <summary>
        /// Updates the field and both transducer views, forcing the receiver view; existing wedge
        /// views are not updated here.
        /// </summary>
        public override void UpdateUnitSystem(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;

            _multiElementTransducer.Value.UpdateUnitSystem(unitSystem);
            _multiElementReceiver.Value.UpdateUnitSystem(unitSystem);
        }
    }

}
