/*
 * Adapts a phased-array single wedge to the ProbeAdapter model. The equipment factory makes a
 * probe builder on first use, seeded from the probe getter's wedge and orientation when a getter
 * is given. A MultiElementWedge view over that builder is created lazily and serves the solids and
 * the Changed event. Model, series, identifier and orientation setters write through to the
 * builder, and BuildPhasedArrayProbe reads the wedge and orientation back, which Equals relies on.
 */
using System;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    internal class MultiElementWedgeAdapter : ProbeAdapter
    {
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        private readonly Lazy<IPhasedArrayProbeBuilder> _phasedArrayProbeBuilder;
        private readonly Lazy<MultiElementWedge> _multiElementWedge;
        /// <summary>
        /// Kept current by UpdateUnitSystem, so Clone passes the latest unit system rather than the
        /// constructor's.
        /// </summary>
        private UnitSystem _unitSystem;

        public override IMultiElementWedge MultiElementWedge
        {
            get { return _multiElementWedge.Value; }
        }

        /// <inheritdoc />
        public override IProbeSolids ProbeSolids
        {
            get { return _multiElementWedge.Value.ProbeSolids; }
        }

        /// <summary>
        /// Subscribing or unsubscribing forces creation of the wedge view and the builder behind
        /// it.
        /// </summary>
        public override event ProbeChanged Changed
        {
            add { _multiElementWedge.Value.Changed += value; }
            remove { _multiElementWedge.Value.Changed -= value; }
        }
        public MultiElementWedgeAdapter(IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
            Func<PhasedArrayProbe> probeGetter, ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey, UnitSystem unitSystem)
            :
                base(probeKey, isReadOnly, validateProbeKey)
        {
            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException("phasedArrayEquipmentBuilderFactory");
            }

            _unitSystem = unitSystem;
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;

            _phasedArrayProbeBuilder = new Lazy<IPhasedArrayProbeBuilder>(() =>
            {
                // probeGetter is only called when the builder is first needed, not during
                // construction.
                return InitializeBuilder(probeGetter);
            });

            // This MultiElementWedge constructor rejects a builder with no WedgeBuilder. When the
            // wedge is not read-only, it also builds the solids at once and subscribes to the
            // builder's Changed event.
            _multiElementWedge = new Lazy<MultiElementWedge>(() =>
                new MultiElementWedge(_phasedArrayProbeBuilder.Value, IsReadOnly, unitSystem));
        }

        /// <inheritdoc />
        internal override PhasedArrayProbe BuildPhasedArrayProbe()
        {
            // No ProbeType is set here, unlike the dual adapter. Only the wedge and orientation
            // come from BuildResult, which runs again on every call.
            return new PhasedArrayProbe
            {
                Wedge = _phasedArrayProbeBuilder.Value.BuildResult().Wedge,
                Orientation = _phasedArrayProbeBuilder.Value.Orientation.Value
            };
        }

        protected override TransducerOrientation GetTransducerOrientation()
        {
            return _phasedArrayProbeBuilder.Value.Orientation.Value;
        }

        protected override void SetTransducerOrientation(TransducerOrientation transducerOrientation)
        {
            _phasedArrayProbeBuilder.Value.Orientation.Value = transducerOrientation;
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // Built now and captured by the closure, so the clone's builder later starts from this
            // adapter's state at cloning time.
            var probe = _phasedArrayProbeBuilder.Value.BuildResult();
            return new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory, () => probe, ProbeKey, isReadOnly, validateProbeKey, _unitSystem);
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, BusinessCore.Conventional.IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            //copy constructor with connector passed not allowed
            throw new InvalidOperationException("Cannot clone phased array probe with conventional factory.");
        }

        internal void UpdateBuilderFromBusiness(IPhasedArrayProbe probe)
        {
            // Reseeds the builder from a business-layer probe, creating and seeding it through
            // InitializeBuilder first if needed.
            _phasedArrayProbeBuilder.Value.Initialize(probe, false);
        }

        protected override void SetModel(string model)
        {
            base.SetModel(model);
            // The base setter runs before the value is copied to the WedgeBuilder, and the serie
            // and identifier setters keep the same order.
            _phasedArrayProbeBuilder.Value.WedgeBuilder.Model.Value = model;
        }

        protected override void SetSerie(string serie)
        {
            base.SetSerie(serie);
            _phasedArrayProbeBuilder.Value.WedgeBuilder.Serie.Value = serie;
        }

        protected override void SetUserDefinedIdentifier(string userDefinedIdentifier)
        {
            base.SetUserDefinedIdentifier(userDefinedIdentifier);
            _phasedArrayProbeBuilder.Value.WedgeBuilder.UserDefinedIdentifier.Value = userDefinedIdentifier;
        }

        protected override bool IsMultiElementTransducerOrientationReadOnly()
        {
            // Orientation stays editable even for a read-only adapter.
            return false;
        }

        private IPhasedArrayProbeBuilder InitializeBuilder(Func<PhasedArrayProbe> probeGetter)
        {
            var builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeKey.ProbeConfigurationType, false);

            if (probeGetter == null)
            {
                return builder;
            }

            var probe = probeGetter();

            // A wedge that is not an IPhasedArraySingleWedge arrives as null. IsDualWedge and Type
            // are left as the factory set them.
            builder.WedgeBuilder.Initialize(probe.Wedge as IPhasedArraySingleWedge);
            builder.Orientation.Value = probe.Orientation;

            return builder;
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            var probeAdapter = (MultiElementWedgeAdapter)obj;
            return Equals(BuildPhasedArrayProbe(), probeAdapter.BuildPhasedArrayProbe());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the base hash is used, so equal adapters also hash alike. unchecked lets
                // overflow wrap instead of throwing.
                return base.GetHashCode() * 24593;
            }
        }

        public override void UpdateUnitSystem(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            // Reading Value creates the wedge, and its builder, if they do not exist yet.
            _multiElementWedge.Value.UpdateUnitSystem(unitSystem);
        }
    }
}
