/*
 * Probe adapter for a single-element water wedge. A water probe builder is created lazily from the
 * factory, and a metric SingleElementWedge is created lazily over that builder's wedge builder. So
 * wedge edits and BuildConventionalProbe go through the same builder. Clones are built from the
 * factory and key with new lazies rather than sharing this builder. Equality adds a comparison of
 * the built probes to the base check.
 */
using System;
using Minoza.BusinessCore.Conventional;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.Conventional.Wedge
{
    internal class SingleElementWaterWedgeAdapter : ProbeAdapter
    {
        private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
        private readonly Lazy<IConventionalWaterProbeBuilder> _conventionalWaterProbeBuilder;
        private readonly Lazy<SingleElementWedge> _singleElementWedge;

        public override ISingleElementWedge SingleElementWedge => _singleElementWedge.Value;

        public SingleElementWaterWedgeAdapter(IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey)
            : base(probeKey, isReadOnly, validateProbeKey)
        {
            // The factory is checked here because the lazies would only use it on first access.
            if (conventionalEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(conventionalEquipmentBuilderFactory));
            }

            _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
            _conventionalWaterProbeBuilder = new Lazy<IConventionalWaterProbeBuilder>(() => _conventionalEquipmentBuilderFactory.CreateWaterProbeBuilder());

            // IsReadOnly is read when the wedge is first accessed, not at construction.
            _singleElementWedge = new Lazy<SingleElementWedge>(() => new SingleElementWedge(_conventionalWaterProbeBuilder.Value.WedgeBuilder, IsReadOnly, UnitSystem.Metric));
        }

        internal override ConventionalProbe BuildConventionalProbe()
        {
            return _conventionalWaterProbeBuilder.Value.BuildResult();
        }

        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // This overload clones with the adapter's own factory and passes
            // limitToDeviceCapability as false; the other overload does not use that flag.
            return Clone(validateProbeKey, _conventionalEquipmentBuilderFactory, isReadOnly, false);
        }

        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            // The clone gets its own lazy builder from the given factory instead of sharing this
            // instance's builder.
            return new SingleElementWaterWedgeAdapter(equipmentBuilderFactory, ProbeKey, isReadOnly, validateProbeKey);
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var other = (SingleElementWaterWedgeAdapter)obj;

            // Both adapters build a probe on every call, and their equality decides the result.
            return Equals(BuildConventionalProbe(), other.BuildConventionalProbe());
        }

        public override int GetHashCode()
        {
            // The hash comes only from the base, so objects equal under Equals, which also
            // requires base equality, get the same hash.
            return base.GetHashCode()*769;
        }
    }
}
