/*
 * Presents a conventional single-element wedge as probe data by wrapping a wedge builder. The
 * builder is created lazily from the factory's dual-probe builder and is seeded from the optional
 * wedge getter. The SingleElementWedge view is created lazily on top of that builder, so touching
 * the view, its solids or the Changed event creates the builder first. The serie, model and
 * identifier setters write to both the base adapter and the builder. BuildConventionalProbe turns
 * the builder's current state into a ConventionalProbe marked SingleElement, and Clone and Equals
 * both rely on that result.
 */
using System;
using Minoza.Model.Display;
using Minoza.BusinessCore.Conventional;

namespace Minoza.Model.Probe.Conventional.Wedge
    {
    internal class SingleElementWedgeAdapter : ProbeAdapter
        {
        private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
        /// <summary>
        /// The view is created in metric units on first use; UpdateUnitSystem changes the units
        /// later.
        /// </summary>
        readonly Lazy<SingleElementWedge> _singleElementWedge;
        private readonly Lazy<IConventionalWedgeBuilder> _conventionalWedgeBuilder;

        public override ISingleElementWedge SingleElementWedge => _singleElementWedge.Value;
        public override IProbeSolids ProbeSolids => _singleElementWedge.Value.ProbeSolids;
        /// <summary>
        /// Adding or removing a handler creates the wedge view, and the builder with it, if they do
        /// not exist yet.
        /// </summary>
        public override event ProbeChanged Changed
            {
            add { _singleElementWedge.Value.Changed += value; }
            remove { _singleElementWedge.Value.Changed -= value; }
            }

        public SingleElementWedgeAdapter( IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, Func<IConventionalWedge> wedgeGetter, ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey )
            : base( probeKey, isReadOnly, validateProbeKey )
            {
            if( conventionalEquipmentBuilderFactory == null )
                {
                throw new ArgumentNullException( "conventionalEquipmentBuilderFactory" );
                }

            _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
            // wedgeGetter is invoked only on the first access to the builder, so the wedge it
            // returns is read then, not at construction.
            _conventionalWedgeBuilder = new Lazy<IConventionalWedgeBuilder>( () => InitializeBuilder( wedgeGetter ) );
            _singleElementWedge = new Lazy<SingleElementWedge>( () => InitializeWedge( UnitSystem.Metric ) );
            }

        internal override void UpdateBuilderFromBusiness( IConventionalProbe probe )
            {
            // Reseeds the existing builder from the business probe's wedge. The lazy view keeps
            // pointing at this same builder.
            _conventionalWedgeBuilder.Value.Initialize( probe.Wedge );
            }

        internal override ConventionalProbe BuildConventionalProbe()
            {
            return new ConventionalProbe
                {
                Wedge = _conventionalWedgeBuilder.Value.BuildResult(),
                ProbeConfigurationType = ProbeConfigurationType.SingleElement
                };
            }

        internal override ProbeAdapter Clone( Predicate<ProbeKey> validateProbeKey, bool isReadOnly )
            {
            return Clone( validateProbeKey, _conventionalEquipmentBuilderFactory, isReadOnly, false );
            }

        internal override ProbeAdapter Clone( Predicate<ProbeKey> validateProbeKey, IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability )
            {
            // Takes a result from the current builder state. The clone's own builder is seeded
            // from this result when it is first used, and the given factory and read-only flag
            // apply to the clone.
            var wedge = _conventionalWedgeBuilder.Value.BuildResult();
            return new SingleElementWedgeAdapter( equipmentBuilderFactory, () => wedge, ProbeKey, isReadOnly, validateProbeKey );
            }

        protected override void SetModel( string model )
            {
            base.SetModel( model );
            // The base adapter is updated first, then the builder, so both end up holding the same
            // value.
            _conventionalWedgeBuilder.Value.Model.Value = model;
            }

        protected override void SetSerie( string serie )
            {
            base.SetSerie( serie );
            _conventionalWedgeBuilder.Value.Serie.Value = serie;
            }

        protected override void SetUserDefinedIdentifier( string userDefinedIdentifier )
            {
            base.SetUserDefinedIdentifier( userDefinedIdentifier );
            _conventionalWedgeBuilder.Value.UserDefinedIdentifier.Value = userDefinedIdentifier;
            }

        private SingleElementWedge InitializeWedge( UnitSystem unitSystem )
            {
            return new SingleElementWedge( _conventionalWedgeBuilder.Value, IsReadOnly, unitSystem );
            }

        private IConventionalWedgeBuilder InitializeBuilder( Func<IConventionalWedge> wedgeGetter )
            {
            // When no wedgeGetter is given, the builder is returned exactly as the factory created
            // it.
            var builder = _conventionalEquipmentBuilderFactory.CreateDualProbeBuilder( false ).WedgeBuilder;
            
            if( wedgeGetter == null )
                {
                return builder;
                }

            var conventionalWedge = wedgeGetter.Invoke();
            builder.Initialize( conventionalWedge );

            return builder;
            }

        public override bool Equals( object obj )
            {
            if( !base.Equals( obj ) )
                {
                return false;
                }

            var wedgeAdapter = ( SingleElementWedgeAdapter ) obj;
            // Both adapters build a fresh ConventionalProbe, and those results are compared.
            return Equals( BuildConventionalProbe(), wedgeAdapter.BuildConventionalProbe() );
            }

        public override int GetHashCode()
            {
            unchecked
                {
                var hashCode = base.GetHashCode();
                // unchecked lets the product wrap on overflow instead of throwing; a base hash of
                // 2 gives 3086.
                return hashCode * 1543;
                }
            }

        public override void UpdateUnitSystem( UnitSystem unitSystem )
            {
            // Reading Value first creates the wedge view and builder if they do not exist yet.
            _singleElementWedge.Value?.UpdateUnitSystem( unitSystem );
            }
        }
    }
