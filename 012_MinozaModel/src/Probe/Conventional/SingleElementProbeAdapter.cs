/*
 * Adapts a conventional single-element probe from the business layer into the model. A probe
 * builder is created lazily from a supplied probe getter. It backs a lazily created pulser
 * transducer and, only when the builder reports an integrated wedge, a wedge. Identity edits
 * (model, serie, user identifier) are stored by the base class and then pushed into the pulser
 * builder. BuildConventionalProbe turns the builder back into a business probe, which Clone,
 * Equals and the wedge-adapter factory reuse. Change events from the pulser or wedge are relayed
 * through RaiseChanged.
 */
using System;

using Minoza.Model.Probe.Conventional.Transducer;
using Minoza.Model.Probe.Conventional.Wedge;

using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.Conventional
{
    /// <summary>
    /// Ultrasonic testing single probe.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The conventional single probe defines the pulsed ultrasound single element transducer <see cref="SingleElementPulser"/> 
    /// as well as the receiving single element transducer <see cref="SingleElementReceiver"/>. 
    /// </para>
    /// <para>
    /// The probe is said to be integrated if it has an integrated wedge, <see cref="SingleElementWedge"/> defines the 
    /// ultrasound wedge. 
    /// The probe is said to be separated if it has no integrated wedge and the transducers need a separated 
    /// wedge to be coupled with the specimen.
    /// </para>
    /// </remarks>
    internal class SingleElementProbeAdapter : ProbeAdapter
    {
        private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
        /// <summary>
        /// Every other member reads through this builder, so the first touch of any property or
        /// method runs InitializeBuilder and with it the probe getter.
        /// </summary>
        private readonly Lazy<IConventionalProbeBuilder> _conventionalProbeBuilder;
        private readonly Lazy<SingleElementTransducer> _singleElementPulser;
        private readonly SingleElementTransducer _singleElementReceiver;
        /// <summary>
        /// Lazy caches its result, including null, so whether a wedge exists is decided once, from
        /// IsIntegratedWedge at first access.
        /// </summary>
        private readonly Lazy<SingleElementWedge> _singleElementWedge;

        #region Properties

        /// <summary>
        /// The pulsed ultrasound transducer.
        /// </summary>
        public override ISingleElementTransducer SingleElementPulser
        {
            get { return _singleElementPulser.Value; }
        }

        /// <summary>
        /// The receiving ultrasound transducer.
        /// </summary>
        public override ISingleElementTransducer SingleElementReceiver
        {
            get { return _singleElementReceiver; }
        }

        /// <summary>
        /// The ultrasound wedge (Available with integrated probes).
        /// </summary>
        public override ISingleElementWedge SingleElementWedge
        {
            get { return _singleElementWedge.Value; }
        }

        public override IProbeSolids ProbeSolids
        {
            // Reading the solids forces creation of the pulser and, through it, the builder.
            get { return _singleElementPulser.Value.ProbeSolids; }
        }

        #endregion Properties

        #region Constructors

        public SingleElementProbeAdapter(
            IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory,
            Func<ConventionalProbe> probeGetter, ProbeKey probeKey, bool isReadOnly,
            Predicate<ProbeKey> validateProbeKey, bool limitToDeviceCapability, UnitSystem unitSystem) : base(probeKey, isReadOnly, validateProbeKey)
        {
            if (conventionalEquipmentBuilderFactory == null) throw new ArgumentNullException("conventionalEquipmentBuilderFactory");

            _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;

            // Nothing is built here; the lambdas capture the constructor arguments, and the pulser
            // and wedge factories depend on the builder's Value being reachable when they run.
            _conventionalProbeBuilder = new Lazy<IConventionalProbeBuilder>(
                () => InitializeBuilder(probeGetter, limitToDeviceCapability));
            _singleElementPulser = new Lazy<SingleElementTransducer>(
                () => InitializeTransducer(unitSystem));
            _singleElementWedge = new Lazy<SingleElementWedge>(
                () => InitializeWedge(unitSystem));
        }

        #endregion Constructors

        #region Methods

        internal override void UpdateBuilderFromBusiness(IConventionalProbe probe)
        {
            InitializeBuilderFromBusinessProbe(_conventionalProbeBuilder.Value, probe);
        }

        internal override ConventionalProbe BuildConventionalProbe()
        {
            return _conventionalProbeBuilder.Value.BuildResult();
        }

        protected override bool GetIsIntegratedWedge()
        {
            return _conventionalProbeBuilder.Value.IsIntegratedWedge.Value;
        }

        internal override ProbeAdapter Clone(
            Predicate<ProbeKey> validateProbeKey,
            bool isReadOnly)
        {
            // Keeps this adapter's factory and passes false for limitToDeviceCapability.
            return Clone(validateProbeKey, _conventionalEquipmentBuilderFactory, isReadOnly, false);
        }

        internal override ProbeAdapter Clone(
            Predicate<ProbeKey> validateProbeKey,
            IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            // Clone snapshots the current builder state as a business probe; the new adapter's
            // getter returns that same object when its own builder is first needed.
            var conventionalProbeBuilt = _conventionalProbeBuilder.Value.BuildResult();
            // The clone starts in UnitSystem.Imperial; UpdateUnitSystem can switch it afterwards.
            return new SingleElementProbeAdapter(equipmentBuilderFactory, () => conventionalProbeBuilt,
                ProbeKey, isReadOnly, validateProbeKey, limitToDeviceCapability, UnitSystem.Imperial);
        }

        protected override void SetModel(string model)
        {
            base.SetModel(model);
            // The base class records the model first; the pulser builder is then updated so
            // BuildConventionalProbe includes it.
            _conventionalProbeBuilder.Value.PulserTransducerBuilder.Model.Value = model;
        }

        protected override void SetSerie(string serie)
        {
            base.SetSerie(serie);
            _conventionalProbeBuilder.Value.PulserTransducerBuilder.Serie.Value = serie;
        }

        protected override void SetUserDefinedIdentifier(string userDefinedIdentifier)
        {
            base.SetUserDefinedIdentifier(userDefinedIdentifier);
            _conventionalProbeBuilder.Value.PulserTransducerBuilder.UserDefinedIdentifier.Value = userDefinedIdentifier;
        }

        public SingleElementWedgeAdapter CreateWedgeAdapterFromIntegratedWedge()
        {
            // Creates a read-only wedge adapter with no getter, then fills it from a probe built
            // now, so later edits to this probe do not reach it.
            var wedgeAdapter = new SingleElementWedgeAdapter(_conventionalEquipmentBuilderFactory, null, ProbeKey, true, null);
            wedgeAdapter.UpdateBuilderFromBusiness(BuildConventionalProbe());
            return wedgeAdapter;
        }

        private SingleElementTransducer InitializeTransducer(UnitSystem unitSystem)
        {
            var transducer = new SingleElementTransducer(
                _conventionalProbeBuilder.Value.PulserTransducerBuilder, IsReadOnly, unitSystem);
            transducer.Changed += OnPulserOrWedgeChanged;
            return transducer;
        }

        private SingleElementWedge InitializeWedge(UnitSystem unitSystem)
        {
            // Non-integrated probes get no wedge, so SingleElementWedge returns null and
            // UpdateUnitSystem guards it with the null-conditional call.
            if (!_conventionalProbeBuilder.Value.IsIntegratedWedge.Value) return null;

            var wedge = new SingleElementWedge(
                _conventionalProbeBuilder.Value.WedgeBuilder, IsReadOnly, unitSystem);
            wedge.Changed += OnPulserOrWedgeChanged;
            return wedge;
        }

        private IConventionalProbeBuilder InitializeBuilder(
            Func<ConventionalProbe> probeGetter, bool limitToDeviceCapability)
        {
            // The factory's dual probe builder is used here; with a null getter it is returned
            // exactly as the factory made it.
            IConventionalProbeBuilder probeBuilder = _conventionalEquipmentBuilderFactory.CreateDualProbeBuilder(limitToDeviceCapability);
            if (probeGetter == null)
                return probeBuilder;

            ConventionalProbe conventionalProbeFromBusiness = probeGetter.Invoke();
            InitializeBuilderFromBusinessProbe(probeBuilder, conventionalProbeFromBusiness);
            return probeBuilder;
        }

        private static void InitializeBuilderFromBusinessProbe(
            IConventionalProbeBuilder builder,
            IConventionalProbe conventionalProbe)
        {
            // Without a wedge, only the pulser and the configuration type are copied into the
            // builder; with a wedge, the whole probe is handed to builder.Initialize.
            if (conventionalProbe.Wedge == null)
            {
                builder.PulserTransducerBuilder.Initialize(conventionalProbe.Pulser);
                builder.Type.Value = conventionalProbe.ProbeConfigurationType;
            }
            else 
            {
                builder.Initialize(conventionalProbe);
            }
        }

        #endregion Methods

        #region Equatable members

        public override bool Equals(object obj)
        {
            // Beyond the base check, equality builds both probes and compares the results, which
            // forces both builders into existence.
            if (!base.Equals(obj)) return false;

            var probe = (SingleElementProbeAdapter)obj;
            return Equals(BuildConventionalProbe(), probe.BuildConventionalProbe());
        }

        public override int GetHashCode()
        {
            // The hash depends only on base state, not on the built probe.
            return base.GetHashCode() * 397;
        }
        #endregion Equatable members

        #region Event notification.

        /// <summary>
        /// Updates units.
        /// </summary>
        /// <param name="unitSystem">Unit system.</param>
        public override void UpdateUnitSystem(UnitSystem unitSystem)
        {
            // Reading Value creates the pulser or wedge if it does not exist yet, so this call can
            // trigger builder initialization.
            _singleElementPulser.Value?.UpdateUnitSystem(unitSystem);
            _singleElementReceiver?.UpdateUnitSystem(unitSystem);
            _singleElementWedge.Value?.UpdateUnitSystem(unitSystem);
        }

        /// <summary>
        /// The shape flag from the transducer or wedge is forwarded unchanged.
        /// </summary>
        private void OnPulserOrWedgeChanged(bool shapeChanged)
        {
            RaiseChanged(shapeChanged);
        }
        #endregion
    }
}
