/*
 * Wraps business-layer probes and wedges in IProbeData adapters. Each public getter derives a
 * ProbeKey with ProbeKeyExtractor and gives the matching adapter a getter lambda over the probe it
 * was passed. Conventional adapters use the conventional builder factory and phased-array adapters
 * use the phased-array one. Phased-array adapters receive the unit system current at the time of
 * the call, while the conventional probe adapter receives default(UnitSystem).
 */
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Display;
using Minoza.Model.Display.Colors;
using Minoza.Model.Probe.Conventional;
using Minoza.Model.Probe.Conventional.Wedge;
using Minoza.Model.Probe.PhasedArray;
using Minoza.Model.Probe.PhasedArray.Wedge;
using System;

namespace Minoza.Model.Probe
{
    public class ProbeConverter
    {
        #region Constructor

        /// <summary>
        /// Both factories are required; a null for either throws ArgumentNullException before any
        /// field is set.
        /// </summary>
        public ProbeConverter(IConventionalEquipmentBuilderFactory conventionalEquipmentBuilderFactory, IPhasedArrayEquipmentBuilderFactory phasedArrayEquipmentBuilderFactory)
        {
            if (conventionalEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException("conventionalEquipmentBuilderFactory");
            }

            if (phasedArrayEquipmentBuilderFactory == null)
            {
                throw new ArgumentNullException("phasedArrayEquipmentBuilderFactory");
            }
            _conventionalEquipmentBuilderFactory = conventionalEquipmentBuilderFactory;
            _phasedArrayEquipmentBuilderFactory = phasedArrayEquipmentBuilderFactory;
        }

        #endregion

        #region Public Methods

        #region Wedge getters

        /// <summary>
        /// A dual wedge is detected by a cast and gets its key from the dual-wedge CreateProbeKey
        /// and a dual-wedge adapter; any other wedge goes to the single phased-array wedge adapter.
        /// </summary>
        public IProbeData GetProbeDataFromBusinessWedge(PhasedArrayProbe businessProbe)
        {
            ProbeKey probeKey;
            var dualWedge = businessProbe.Wedge as IPhasedArrayDualWedge;
            if (dualWedge != null)
            {
                probeKey = ProbeKeyExtractor.CreateProbeKey(dualWedge);
                return PhasedArrayDualWedgeToProbeData(probeKey, () => businessProbe);
            }

            probeKey = ProbeKeyExtractor.CreateProbeKey(businessProbe.Wedge);
            return PhasedArrayWedgeToProbeData(probeKey, () => businessProbe);
        }

        /// <summary>
        /// The key is taken from the wedge, not from the probe.
        /// </summary>
        public IProbeData GetProbeDataFromBusinessWedge(ConventionalProbe businessProbe)
        {
            var probeKey = ProbeKeyExtractor.CreateProbeKey(businessProbe.Wedge);
            return ConventionalWedgeToProbeData(probeKey, () => businessProbe);
        }

        #endregion Wedge getters
        #region Probe getters

        public IProbeData GetProbeDataFromBusinessProbe(PhasedArrayProbe businessProbe)
        {
            var probeKey = ProbeKeyExtractor.CreateProbeKey(businessProbe);
            return PhasedArrayProbeToProbeData(probeKey, () => businessProbe);
        }

        public IProbeData GetProbeDataFromBusinessProbe(ConventionalProbe businessProbe)
        {
            var probeKey = ProbeKeyExtractor.CreateProbeKey(businessProbe);
            return ConventionalProbeToProbeData(probeKey, () => businessProbe);
        }

        #endregion Probe getters
        #region Builders

        /// <summary>
        /// Unlike the phased-array builders, this passes default(UnitSystem) instead of the current
        /// unit system, plus an extra false argument.
        /// </summary>
        private IProbeData ConventionalProbeToProbeData(ProbeKey probeKey,
            Func<ConventionalProbe> probeGetter)
        {
            return new SingleElementProbeAdapter(_conventionalEquipmentBuilderFactory, probeGetter, probeKey, true, null, false, default(UnitSystem));
        }

        /// <summary>
        /// The adapter's getter reads the probe's Wedge property on each call, so it sees whatever
        /// wedge the probe holds at that moment.
        /// </summary>
        private IProbeData ConventionalWedgeToProbeData(ProbeKey probeKey,
            Func<ConventionalProbe> probeGetter)
        {
            return new SingleElementWedgeAdapter(_conventionalEquipmentBuilderFactory,
                () => probeGetter().Wedge,
                probeKey, true, null);
        }

        /// <summary>
        /// The current unit system is read once, when the adapter is built.
        /// </summary>
        private IProbeData PhasedArrayProbeToProbeData(ProbeKey probeKey,
            Func<PhasedArrayProbe> probeGetter)
        {
            return new MultiElementProbeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Model.Tool.Units.Instance.CurrentUnitSystem.Value);
        }

        private IProbeData PhasedArrayWedgeToProbeData(ProbeKey probeKey,
            Func<PhasedArrayProbe> probeGetter)
        {
            return new MultiElementWedgeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Model.Tool.Units.Instance.CurrentUnitSystem.Value);
        }

        private IProbeData PhasedArrayDualWedgeToProbeData(ProbeKey probeKey,
            Func<PhasedArrayProbe> probeGetter)
        {
            return new MultiElementDualWedgeAdapter(_phasedArrayEquipmentBuilderFactory, probeGetter, probeKey, true, null, Model.Tool.Units.Instance.CurrentUnitSystem.Value);
        }

        #endregion Builders

        #endregion

        #region Fields

        /// <summary>
        /// Shared by every adapter this converter creates.
        /// </summary>
        private readonly IConventionalEquipmentBuilderFactory _conventionalEquipmentBuilderFactory;
        private readonly IPhasedArrayEquipmentBuilderFactory _phasedArrayEquipmentBuilderFactory;

        #endregion

    }
}
