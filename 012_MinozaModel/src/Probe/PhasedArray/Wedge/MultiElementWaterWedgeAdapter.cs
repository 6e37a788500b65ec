/*
 * Probe adapter for a multi-element water wedge. A phased-array water probe builder is created
 * lazily from the factory, and a metric MultiElementWedge is created lazily over the whole
 * builder. Wedge edits and BuildPhasedArrayProbe therefore share one builder. Clones reuse the
 * factory but get new lazies. Cloning with a conventional factory throws. Equality adds a
 * comparison of the built probes to the base check.
 */
using System;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    internal class MultiElementWaterWedgeAdapter : ProbeAdapter
    {
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        private readonly Lazy<IPhasedArrayProbeBuilder> _phasedArrayProbeBuilder;
        private readonly Lazy<MultiElementWedge> _multiElementWedge;

        public override IMultiElementWedge MultiElementWedge => _multiElementWedge.Value;

        public MultiElementWaterWedgeAdapter(IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory, ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey)
            : base(probeKey, isReadOnly, validateProbeKey)
        {
            // The factory is checked here because the lazies would only use it on first access.
            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(phasedArrayEquipmentBuilderFactory));
            }

            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
            _phasedArrayProbeBuilder = new Lazy<IPhasedArrayProbeBuilder>(() => _phasedArrayEquipmentBuilderFactory.CreateWaterProbeBuilder());

            // IsReadOnly is read when the wedge is first accessed, not at construction.
            _multiElementWedge = new Lazy<MultiElementWedge>(() => new MultiElementWedge(_phasedArrayProbeBuilder.Value, IsReadOnly, UnitSystem.Metric));
        }

        internal override Minoza.BusinessCore.PhasedArray.PhasedArrayProbe BuildPhasedArrayProbe()
        {
            return _phasedArrayProbeBuilder.Value.BuildResult();
        }

        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // The clone uses the same factory but starts with its own builder.
            return new MultiElementWaterWedgeAdapter(_phasedArrayEquipmentBuilderFactory, ProbeKey, isReadOnly, validateProbeKey);
        }

        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            // A phased-array adapter cannot be rebuilt from a conventional factory, so this
            // overload always throws.
            throw new InvalidOperationException("Cannot clone phased array probe with conventional factory.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }

            var other = (MultiElementWaterWedgeAdapter)obj;
            // Both adapters build a probe on every call, and their equality decides the result.
            return Equals(BuildPhasedArrayProbe(), other.BuildPhasedArrayProbe());
        }

        public override int GetHashCode()
        {
            // The hash comes only from the base, so objects equal under Equals, which also
            // requires base equality, get the same hash.
            return base.GetHashCode()*12289;
        }
    }
}
