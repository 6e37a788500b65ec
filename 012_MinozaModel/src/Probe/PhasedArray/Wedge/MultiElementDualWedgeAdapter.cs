/*
 * Adapts a phased-array dual wedge to the ProbeAdapter model. The equipment factory makes a probe
 * builder on first use, seeded from the probe getter's dual wedge and orientation when a getter is
 * given. A MultiElementDualWedge view over the same builder is created lazily and serves the
 * solids and the Changed event. Model, series, identifier and orientation setters write through to
 * the builder, and BuildPhasedArrayProbe reads a Dual probe back from it, which Equals relies on.
 */
using System;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    internal class MultiElementDualWedgeAdapter : ProbeAdapter
    {
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        private readonly Lazy<IPhasedArrayProbeBuilder> _phasedArrayProbeBuilder;
        private readonly Lazy<MultiElementDualWedge> _multiElementDualWedge;
        /// <summary>
        /// Kept current by UpdateUnitSystem, so Clone passes the latest unit system rather than the
        /// one given at construction.
        /// </summary>
        private UnitSystem _unitSystem;

        public override IMultiElementDualWedge MultiElementDualWedge
        {
            get { return _multiElementDualWedge.Value; }
        }

        /// <inheritdoc />
        public override IProbeSolids ProbeSolids
        {
            get { return _multiElementDualWedge.Value.ProbeSolids; }
        }

        /// <summary>
        /// Adding or removing a handler forces creation of the wedge view, and with it the builder.
        /// </summary>
        public override event ProbeChanged Changed
        {
            add { _multiElementDualWedge.Value.Changed += value; }
            remove { _multiElementDualWedge.Value.Changed -= value; }
        }

        public MultiElementDualWedgeAdapter(IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory,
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
                // probeGetter is not called at construction but only when the builder is first
                // needed, so it returns the probe as it is at that moment.
                return InitializeBuilder(probeGetter);
            });

            _multiElementDualWedge = new Lazy<MultiElementDualWedge>(() =>
                new MultiElementDualWedge(_phasedArrayProbeBuilder.Value, IsReadOnly, unitSystem));
        }

        /// <inheritdoc />
        internal override PhasedArrayProbe BuildPhasedArrayProbe()
        {
            // Only the wedge and orientation are taken from the builder, and the type is fixed to
            // Dual. BuildResult runs again on every call, so Equals builds a fresh probe for each
            // adapter it compares.
            return new PhasedArrayProbe
            {
                ProbeType = ProbeType.Dual,
                Wedge = _phasedArrayProbeBuilder.Value.BuildResult().Wedge,
                Orientation = _phasedArrayProbeBuilder.Value.Orientation.Value
            };
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // The probe is built now and held by the closure, so the clone's builder is seeded
            // from this adapter's state at the moment of cloning.
            var probe = _phasedArrayProbeBuilder.Value.BuildResult();
            return new MultiElementDualWedgeAdapter(_phasedArrayEquipmentBuilderFactory, () => probe, ProbeKey, isReadOnly, validateProbeKey, _unitSystem);
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, BusinessCore.Conventional.IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            //copy constructor with connector passed not allowed
            throw new InvalidOperationException("Cannot clone phased array probe with conventional factory.");
        }

        internal void UpdateBuilderFromBusiness(IPhasedArrayProbe probe)
        {
            // Reseeds the existing builder from a business-layer probe. If the builder has not
            // been created yet, InitializeBuilder makes and seeds it first.
            _phasedArrayProbeBuilder.Value.Initialize(probe, false);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            var probeAdapter = (MultiElementDualWedgeAdapter)obj;
            return Equals(BuildPhasedArrayProbe(), probeAdapter.BuildPhasedArrayProbe());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the base hash is used, so adapters that compare equal also hash alike.
                // unchecked makes any overflow wrap instead of throwing.
                return base.GetHashCode() * 18455;
            }
        }

        private IPhasedArrayProbeBuilder InitializeBuilder(Func<PhasedArrayProbe> probeGetter)
        {
            var builder = _phasedArrayEquipmentBuilderFactory.CreateProbeBuilder(ProbeKey.ProbeConfigurationType, false);

            if (probeGetter == null)
            {
                return builder;
            }

            var probe = probeGetter();

            // A wedge that is not an IPhasedArrayDualWedge is passed on as null.
            builder.DualWedgeBuilder.Initialize(probe.Wedge as IPhasedArrayDualWedge);
            builder.Orientation.Value = probe.Orientation;
            // Setting IsDualWedge and Type marks the builder as dual, matching the Dual type that
            // BuildPhasedArrayProbe reports.
            builder.IsDualWedge.Value = true;
            builder.Type.Value = ProbeType.Dual;

            return builder;
        }

        protected override TransducerOrientation GetTransducerOrientation()
        {
            return _phasedArrayProbeBuilder.Value.Orientation.Value;
        }

        protected override void SetTransducerOrientation(TransducerOrientation transducerOrientation)
        {
            _phasedArrayProbeBuilder.Value.Orientation.Value = transducerOrientation;
        }

        protected override void SetModel(string model)
        {
            base.SetModel(model);
            // The base setter runs first, then the value is copied onto the dual wedge builder so
            // both hold the same model. SetSerie and SetUserDefinedIdentifier follow the same
            // order.
            _phasedArrayProbeBuilder.Value.DualWedgeBuilder.Model.Value = model;
        }

        protected override void SetSerie(string serie)
        {
            base.SetSerie(serie);
            _phasedArrayProbeBuilder.Value.DualWedgeBuilder.Serie.Value = serie;
        }

        protected override void SetUserDefinedIdentifier(string userDefinedIdentifier)
        {
            base.SetUserDefinedIdentifier(userDefinedIdentifier);
            _phasedArrayProbeBuilder.Value.DualWedgeBuilder.UserDefinedIdentifier.Value = userDefinedIdentifier;
        }

        protected override bool IsMultiElementTransducerOrientationReadOnly()
        {
            // Orientation stays editable even when the adapter was created read-only.
            return false;
        }

        public override void UpdateUnitSystem(UnitSystem unitSystem)
        {
            _unitSystem = unitSystem;
            _multiElementDualWedge.Value.UpdateUnitSystem(unitSystem);
        }
    }
}
