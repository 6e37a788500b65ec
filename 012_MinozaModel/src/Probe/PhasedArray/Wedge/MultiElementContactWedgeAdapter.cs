/*
 * Adapts a phased-array contact probe to the ProbeAdapter model. A contact probe builder is
 * requested from the equipment builder factory only when first needed, and a MultiElementWedge
 * view over that builder is also created lazily. Probe building, equality, unit changes and the
 * wedge property all share that single builder.
 */
using System;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;

namespace Minoza.Model.Probe.PhasedArray.Wedge
{
    internal class MultiElementContactWedgeAdapter : ProbeAdapter
    {
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;
        private readonly Lazy<IPhasedArrayContactProbeBuilder> _phasedArrayContactProbeBuilder;
        private readonly Lazy<MultiElementWedge> _multiElementWedge;
        public override IMultiElementWedge MultiElementWedge
        {
            get { return _multiElementWedge.Value; }
        }

        public MultiElementContactWedgeAdapter(IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory, ProbeKey probeKey, bool isReadOnly, Predicate<ProbeKey> validateProbeKey)
            :
                base(probeKey, isReadOnly, validateProbeKey)
        {
            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException("phasedArrayEquipmentBuilderFactory");
            }

            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;

            _phasedArrayContactProbeBuilder = new Lazy<IPhasedArrayContactProbeBuilder>(() =>
                _phasedArrayEquipmentBuilderFactory.CreateContactProbeBuilder());

            // Uses the contact-builder overload of MultiElementWedge, which only hands the
            // builder's WedgeBuilder to the base constructor. The wedge always starts in the
            // metric unit system, and UpdateUnitSystem changes it afterwards.
            _multiElementWedge = new Lazy<MultiElementWedge>(() => new MultiElementWedge(_phasedArrayContactProbeBuilder.Value, IsReadOnly, UnitSystem.Metric));
        }

        /// <inheritdoc />
        internal override PhasedArrayProbe BuildPhasedArrayProbe()
        {
            return _phasedArrayContactProbeBuilder.Value.BuildResult();
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, bool isReadOnly)
        {
            // The clone keeps the factory and key but calls CreateContactProbeBuilder again on
            // first use, so values set on this adapter's builder are not copied.
            return new MultiElementContactWedgeAdapter(_phasedArrayEquipmentBuilderFactory, ProbeKey, isReadOnly, validateProbeKey);
        }

        /// <inheritdoc />
        internal override ProbeAdapter Clone(Predicate<ProbeKey> validateProbeKey, BusinessCore.Conventional.IConventionalEquipmentBuilderFactory equipmentBuilderFactory, bool isReadOnly, bool limitToDeviceCapability)
        {
            //copy constructor with connector passed not allowed
            throw new InvalidOperationException("Cannot clone phased array probe with conventional factory.");
        }

        public override bool Equals(object obj)
        {
            if (!base.Equals(obj))
            {
                return false;
            }
            var probeAdapter = (MultiElementContactWedgeAdapter)obj;
            // Runs only when base.Equals agrees; each adapter then builds its probe, and the two
            // results are compared with object.Equals.
            return Equals(BuildPhasedArrayProbe(), probeAdapter.BuildPhasedArrayProbe());
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Only the base hash is used, so adapters that compare equal also hash alike.
                // unchecked lets the product wrap instead of throwing: a base hash of 1,000,000
                // gives 6,151,000,000, which wraps to 1,856,032,704.
                return base.GetHashCode() * 6151;
            }
        }

        public override void UpdateUnitSystem(UnitSystem unitSystem)
        {
            // Reading Value creates the builder and the wedge if nothing has touched them yet.
            _multiElementWedge.Value.UpdateUnitSystem(unitSystem);
        }
    }
}
