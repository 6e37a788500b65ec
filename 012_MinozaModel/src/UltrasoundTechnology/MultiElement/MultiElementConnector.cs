/*
 * Adapts a set of phased-array business probe assemblies, keyed by ProbeAssemblyIdentifier, to the
 * model-layer connector handled by ConnectorBase. The constructor checks its dependencies, applies
 * a one-assembly default setup and then calls RegisterToConnectorEvents. When a probe is
 * configured, GetBusinessProbe turns the model probe's transducer and wedge adapters into one
 * business PhasedArrayProbe. ConfigureProbeInBusinessConnector then removes the assembly's probes,
 * configures the pulser only, or configures pulser and receiver, based on the model assembly's
 * HasReceiver. Probe keys are built from the business probes, and "Unknown" or "Contact" equipment
 * gets the series "Default". Probe detection and the list of supported configuration types come
 * from the main phased-array connector.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Playback;
using Minoza.Model.Probe;
using Minoza.Model.Setup;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.Model.UltrasoundTechnology.MultiElement
{
    /// <summary>
    /// Model layer multi-element connector
    /// </summary>
    class MultiElementConnector : ConnectorBase<IPhasedArrayProbeAssembly, IPhasedArrayProbe>, IInternalMultiElementConnector
    {
        /// <summary>
        /// Main connector used for probe detection and supported configuration types; its
        /// PulserPolarity is also passed to the base constructor.
        /// </summary>
        private readonly IPhasedArrayConnector _phasedArrayMainConnector;

        public MultiElementConnector
        (
            ProbeDataSources probeDataSources, 
            IInternalDevice device,
            ISpecimen specimen,
            IPhasedArrayConnector phasedArrayMainConnector,
            IReadOnlyDictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> phasedArrayConnectors,
            Predicate<IPhasedArrayProbeAssembly> isProbeAssemblyUsed,
            IMechanical businessMechanical,
            IPlaybackCommandManager playbackCommandManager,
            IProbeAssemblyNamesGenerator probeNamesGenerator
        )
            : base(probeDataSources, device, phasedArrayConnectors, isProbeAssemblyUsed, businessMechanical, phasedArrayMainConnector.PulserPolarity, specimen, playbackCommandManager, probeNamesGenerator)
        {
            if (probeDataSources == null)
            {
                throw new ArgumentNullException("probeDataSources");
            }
            if (phasedArrayMainConnector == null)
            {
                throw new ArgumentNullException("phasedArrayMainConnector");
            }
            if (phasedArrayConnectors == null)
            {
                throw new ArgumentNullException("phasedArrayConnectors");
            }
            // An empty dictionary is rejected with ArgumentException rather than
            // ArgumentNullException, so every constructed connector has at least one business
            // probe assembly.
            if (phasedArrayConnectors.Count == 0)
            {
                throw new ArgumentException("phasedArrayConnectors");
            }
            if (isProbeAssemblyUsed == null)
            {
                throw new ArgumentNullException("isProbeAssemblyUsed");
            }
            if (businessMechanical == null)
            {
                throw new ArgumentNullException("businessMechanical");
            }

            // The field is assigned before the default setup is applied, so overrides that read it
            // (detection, supported types) find it set if the base calls them during that step.
            _phasedArrayMainConnector = phasedArrayMainConnector;

            // The default is a single assembly on connector identifier 1009 with no legs, no
            // receiver and not centered.
            List<ProbeAssemblySetup> defaultProbeAssembliesSetup = GetInitialProbeAssembliesSetup();
            UpdateProbeAssemblyList(defaultProbeAssembliesSetup);

            RegisterToConnectorEvents();
        }

        /// <summary>
        ///  Returns initial setup (used at startup if no settings exist) for multiElement
        /// </summary>
        /// <returns>The default initial multiElement setup</returns>
        private static List<ProbeAssemblySetup> GetInitialProbeAssembliesSetup()
        {
            const int defaultConnectorIdentifier = 1009;
            const int defaultLegCount = 0;
            const bool defaultHasReceiver = false;
            const bool defaultIsCentered = false;

            var defaultProbeAssemblyV2Setup = new ProbeAssemblySetup
            {
                ConnectorIdentifier = defaultConnectorIdentifier,
                LegCount = defaultLegCount,
                ProbeAssemblyHasReceiver = defaultHasReceiver,
                ProbeAssemblyIsCentered = defaultIsCentered,
            };

            // The result is a list because UpdateProbeAssemblyList and the base ApplySetup take a
            // collection of assembly setups.
            return new List<ProbeAssemblySetup> { defaultProbeAssemblyV2Setup };
        }

        /// <summary>
        /// Attaches business to the connector
        /// </summary>
        /// <param name="businessConnectors">business connectors</param>
        public void AttachToBusiness(IReadOnlyDictionary<ProbeAssemblyIdentifier, IPhasedArrayProbeAssembly> businessConnectors)
        {
            // Public entry point for IInternalMultiElementConnector; it passes the business
            // connectors straight to the base implementation.
            base.AttachToBusiness(businessConnectors);
        }

        /// <summary>
        /// Appliy a multiElement connector setup.
        /// </summary>
        /// <param name="multiElementConnectorSetup">the multiElement connector setup to apply.</param>
        public void ApplySetup(MultiElementConnectorSetup multiElementConnectorSetup)
        {
            // Unwraps the container and hands its list of assembly setups to the base ApplySetup;
            // a null argument throws NullReferenceException here.
            ApplySetup(multiElementConnectorSetup.ProbeAssembliesSetup);
        }

        /// <summary>
        /// Extracts the multiElement connector setup.
        /// </summary>
        /// <returns>extracted setup</returns>
        public MultiElementConnectorSetup ExtractSetup()
        {
            // One setup per current probe assembly, in ProbeAssemblies order, which gives the
            // shape ApplySetup accepts back.
            List<ProbeAssemblySetup> probeAssemblySetups = ProbeAssemblies.Select(ProbeAssembly.ExtractSetup).ToList();
            return new MultiElementConnectorSetup { ProbeAssembliesSetup = probeAssemblySetups };
        }

        public override bool TryDetectConnectedProbe(out ConnectedProbeInfos connectedProbeInfos)
        {
            // This connector does no detection of its own; the result and the out value come
            // entirely from the main connector.
            return _phasedArrayMainConnector.TryDetectConnectedProbe(out connectedProbeInfos);
        }

        protected override IObservableValue<IPhasedArrayProbe> GetConfiguredProbeValue(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            // Chooses the pulser or the receiver observable; the dictionary indexer throws
            // KeyNotFoundException for an identifier with no business assembly.
            return isPulserProbe ?
                   BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbePulser :
                   BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbeReceiver;
        }

        protected override IPhasedArrayProbe GetValidConfiguredProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            IPhasedArrayProbe phasedArrayProbe = isPulserProbe ?
                                    BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbePulser.Value :
                                    BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbeReceiver.Value;
            // Reads the probe currently configured on the requested side and returns it only after
            // ProbeDataSources has validated it.
            return ProbeDataSources.GetValidPhasedArrayProbe(phasedArrayProbe);
        }

        protected override ProbeKey GetTransducerProbeKey(IPhasedArrayProbe probe)
        {
            // With an integrated wedge, the wedge series and model are part of the transducer key
            // because the wedge is bundled with it; otherwise both are empty so the key describes
            // the transducer alone.
            string wedgeSerie = probe.IsIntegratedWedge ? GetSafeWedgeSerie(probe) : string.Empty;
            string wedgeModel = probe.IsIntegratedWedge ? probe.Wedge.Model : string.Empty;

            // The pulser's series becomes "Default" when its model is "Unknown" (see
            // GetSafeTransducerSerie).
            return new ProbeKey(ProbeKeyType.Probe, GetSafeTransducerSerie(probe.Pulser), probe.Pulser.Model, probe.Pulser.UserDefinedIdentifier, wedgeSerie, wedgeModel, probe.Pulser.ProbeConfigurationType);
        }

        protected override ProbeKey GetWedgeProbeKey(IPhasedArrayProbe probe)
        {
            // The wedge key may use a different configuration type from the probe: under the debug
            // option, a SingleMatrixArray probe gives a SingleElement wedge key.
            ProbeConfigurationType configurationType = GetCompatibleWedgeConfigurationType(probe);

            // The wedge key leaves the secondary wedge fields empty because the wedge is already
            // identified by its own series and model.
            return new ProbeKey(ProbeKeyType.Wedge, GetSafeWedgeSerie(probe), probe.Wedge.Model, probe.Wedge.UserDefinedIdentifier, "", "", configurationType);
        }

        protected override IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver)
        {
            IProbePositioning phasedArrayProbePositioning;
            // A missing positioning for this assembly and side is treated as an invalid state and
            // throws, so callers never receive null.
            if (!BusinessMechanical.TryGetProbePositioning(probeAssemblyIdentifier, isReceiver, out phasedArrayProbePositioning))
            {
                throw new InvalidOperationException("Cannot find probe positioning");
            }
            return phasedArrayProbePositioning;
        }

        protected override bool IsIntegratedWedge(IPhasedArrayProbe probe)
        {
            return probe.IsIntegratedWedge;
        }


        /// <summary>
        /// Configures the pulser polarity.
        /// </summary>
        /// <param name="probe">The probe.</param>
        /// <param name="probeAssemblyIdentifier">The probe assembly identifier.</param>
        /// <param name="isPulserProbe">if set to <c>true</c> [is pulser probe].</param>
        protected override void ConfigureProbeInBusinessConnector(IInternalProbe probe, ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            // Converts the model probe into a business probe and then goes through the shared
            // overload, so both paths use the same pulser/receiver logic.
            PhasedArrayProbe businessProbe = GetBusinessProbe(probe, probeAssemblyIdentifier);
            ConfigureProbeInBusinessConnector(probeAssemblyIdentifier, businessProbe, isPulserProbe);
        }

        /// <summary>
        /// Called when [has receiver changed].
        /// </summary>
        /// <param name="probeAssemblyIdentifier">The probe assembly identifier.</param>
        /// <param name="hasReceiver">if set to <c>true</c> [has receiver].</param>
        protected override void OnHasReceiverChanged(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool hasReceiver)
        {
            // Reconfigures the currently configured pulser probe. The flag passed on is
            // !hasReceiver, which selects the synchronisation wrapper: hasReceiver true gives
            // isPulserProbe false. The overload decides between pulser-only and
            // pulser-and-receiver from the model assembly's HasReceiver, not from this parameter,
            // so that property must already hold the new value.
            const bool isPulserProbe = true;

            IPhasedArrayProbe businessProbe = GetValidConfiguredProbe(probeAssemblyIdentifier, isPulserProbe);

            ConfigureProbeInBusinessConnector(probeAssemblyIdentifier, businessProbe, isPulserProbe: !hasReceiver);
        }

        /// <summary>
        /// Configures the probe.
        /// </summary>
        /// <param name="probeAssemblyIdentifier">The probe assembly identifier.</param>
        /// <param name="businessProbe">The business probe.</param>
        /// <param name="isPulserProbe">if set to <c>true</c> [is pulser].</param>
        protected override void ConfigureProbeInBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, IPhasedArrayProbe businessProbe, bool isPulserProbe)
        {
            // The wrapper is disposed when the block exits, including on the early returns below,
            // so probe synchronisation is disabled only while the business assembly is being
            // changed.
            using (GetDisableProbeSynchronisationWrapper(isPulserProbe))
            {
                IPhasedArrayProbeAssembly businessProbeAssembly = BusinessConnectors[probeAssemblyIdentifier];
                // A null probe clears the business assembly instead of configuring it.
                if (businessProbe == null)
                {
                    businessProbeAssembly.RemoveProbes();
                    return;
                }

                IInternalProbeAssembly probeAssembly = GetProbeAssemblyFromConnectorIndex(probeAssemblyIdentifier);
                // Without a model assembly for this identifier, or when it has no receiver, only
                // the pulser is configured.
                if (probeAssembly == null || !probeAssembly.HasReceiver)
                {
                    businessProbeAssembly.ConfigurePulserOnly(businessProbe);
                    return;
                }

                businessProbeAssembly.ConfigurePulserAndReceiver(businessProbe);
            }
        }

        protected override void ChangeBusinessProbeSerialNumber(ProbeAssemblyIdentifier probeAssemblyIdentifier, IPhasedArrayProbe businessProbe, bool isPulserProbe)
        {
            using (GetDisableProbeSynchronisationWrapper(isPulserProbe))
            {
                // Only the user-defined identifiers of the configured probe are changed, under the
                // same synchronisation wrapper as a full configuration.
                BusinessConnectors[probeAssemblyIdentifier].SetConfiguredProbeUserDefinedIdentifiers(businessProbe, isPulserProbe);
            }
        }

        protected override bool IsProbeCompatible(ProbeKey probeKey, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Compatibility depends only on the key's configuration type being phased array; the
            // assembly identifier is not consulted.
            return probeKey.ProbeConfigurationType.IsPhasedArray();
        }

        protected override void ConfigureDefaultProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
        {
            // The default probe is a SingleLinearArray built by the assembly's own builder
            // factory; the element offset is reset after it is configured.
            IPhasedArrayProbeBuilder probeBuilder = BusinessConnectors[probeAssemblyIdentifier].EquipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.SingleLinearArray, true);
            PhasedArrayProbe businessProbe = probeBuilder.BuildResult();

            ConfigureProbeInBusinessConnector(probeAssemblyIdentifier, businessProbe, isPulserProbe);
            BusinessConnectors[probeAssemblyIdentifier].ResetElementOffset();
        }

        protected override string GetProbeName(ProbeAssemblyIdentifier probeAssemblyIdentifier, IReadOnlyList<string> usedNames, string currentName = null)
        {
            // The identifier is not used; the name comes from the generator, given the names
            // already in use and the current name.
            return ProbeAssemblyNamesGenerator.GetNextPaProbeAssemblyName(usedNames, currentName);
        }

        protected override bool IsProbeConfigurationTypeSupported(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeConfigurationType probeConfigurationType)
        {
            // An identifier with no business assembly is reported as unsupported before the main
            // connector's list is checked.
            if (!BusinessConnectors.ContainsKey(probeAssemblyIdentifier))
            {
                return false;
            }

            return _phasedArrayMainConnector.SupportedProbeConfigurationTypes.Contains(probeConfigurationType);
        }

        protected override IBoundedValue<uint> GetBusinessConnectorPulserIndex(IPhasedArrayProbeAssembly businessProbeAssembly)
        {
            // The pulser element offset of the business assembly serves as the connector pulser
            // index.
            return businessProbeAssembly.PulserElementOffset;
        }

        protected override IBoundedValue<uint> GetBusinessConnectorReceiverIndex(IPhasedArrayProbeAssembly businessProbeAssembly)
        {
            // The receiver element offset plays the same role for the receiver.
            return businessProbeAssembly.ReceiverElementOffset;
        }

        private PhasedArrayProbe GetBusinessProbe(IProbe probe, ProbeAssemblyIdentifier probeAssemblyIdentifier)
        {
            // Both configured values must be ProbeAdapter instances; any other implementation
            // throws InvalidCastException at these casts.
            ProbeAdapter probeAdapterTransducer = (ProbeAdapter)probe.ConfiguredTransducer.Value;
            ProbeAdapter probeAdapterWedge = (ProbeAdapter)probe.ConfiguredWedge.Value;

            PhasedArrayProbe businessProbeTransducer = probeAdapterTransducer.BuildPhasedArrayProbe();
            PhasedArrayProbe businessProbeWedge = probeAdapterWedge.BuildPhasedArrayProbe();

            bool isIntegratedWedge = probe.ConfiguredTransducer.Value.IsIntegratedWedge.Value;
            string wedgeModelName = businessProbeWedge.Wedge.Model;

            IPhasedArrayProbeAssembly phasedArrayConnector = BusinessConnectors[probeAssemblyIdentifier];
            PhasedArrayProbe businessProbe;

            // There are three cases for a separate wedge model. "Unknown" builds from the
            // transducer alone with the configuration-type builder. "Contact" uses the contact
            // probe builder. Any other model, or an integrated wedge, combines the transducer with
            // a wedge.
            if (wedgeModelName == "Unknown" && !isIntegratedWedge)
            {
                IPhasedArrayProbeBuilder phasedArrayProbeBuilder = phasedArrayConnector.EquipmentBuilderFactory.CreateProbeBuilder(probe.ProbeConfiguration, true);
                phasedArrayProbeBuilder.Reset();
                phasedArrayProbeBuilder.Initialize(businessProbeTransducer, false);
                businessProbe = phasedArrayProbeBuilder.BuildResult();
            }
            else if (wedgeModelName == "Contact" && !isIntegratedWedge)
            {
                IPhasedArrayContactProbeBuilder contactProbeBuilder = phasedArrayConnector.EquipmentBuilderFactory.CreateContactProbeBuilder();
                contactProbeBuilder.Reset();
                contactProbeBuilder.Initialize(businessProbeTransducer, false);
                businessProbe = contactProbeBuilder.BuildResult();
            }
            else
            {
                IPhasedArrayProbeBuilder phasedArrayProbeBuilder = phasedArrayConnector.EquipmentBuilderFactory.CreateProbeBuilder(probe.ProbeConfiguration, true);

                phasedArrayProbeBuilder.Reset();

                // An integrated wedge is taken from the transducer probe, and a separate one from
                // the wedge probe. A dual wedge gets both pulser and receiver; any other wedge is
                // cast to a single wedge with the pulser only, and that cast throws if it is
                // neither.
                if (isIntegratedWedge)
                {
                    IPhasedArrayDualWedge dualWedgeTransducer = businessProbeTransducer.Wedge as IPhasedArrayDualWedge;
                    if (dualWedgeTransducer != null)
                    {
                        phasedArrayProbeBuilder.Initialize(businessProbeTransducer.Pulser, businessProbeTransducer.Receiver, dualWedgeTransducer);
                    }
                    else
                    {
                        phasedArrayProbeBuilder.Initialize(businessProbeTransducer.Pulser, (IPhasedArraySingleWedge)businessProbeTransducer.Wedge);
                    }
                }
                else
                {
                    IPhasedArrayDualWedge dualWedgeSeparated = businessProbeWedge.Wedge as IPhasedArrayDualWedge;

                    if (dualWedgeSeparated != null)
                    {
                        phasedArrayProbeBuilder.Initialize(businessProbeTransducer.Pulser, businessProbeTransducer.Receiver, dualWedgeSeparated);
                    }
                    else
                    {
                        phasedArrayProbeBuilder.Initialize(businessProbeTransducer.Pulser, (IPhasedArraySingleWedge)businessProbeWedge.Wedge);
                    }
                }

                // The orientation comes from whichever probe supplied the wedge, so it matches the
                // wedge used in Initialize.
                phasedArrayProbeBuilder.IsIntegratedWedge.Value = isIntegratedWedge;
                phasedArrayProbeBuilder.Orientation.Value = isIntegratedWedge ? businessProbeTransducer.Orientation : businessProbeWedge.Orientation;
                phasedArrayProbeBuilder.Type.Value = businessProbeTransducer.ProbeType;
                businessProbe = phasedArrayProbeBuilder.BuildResult();
            }
            // ProbeType is copied from the transducer in every branch, including the two that
            // never set the builder's Type.
            businessProbe.ProbeType = businessProbeTransducer.ProbeType;
            return businessProbe;
        }

        private static string GetSafeTransducerSerie(BusinessCore.ITransducer transducer)
        {
            // "Unknown" transducers get the series "Default", so their keys do not depend on
            // whatever series the placeholder carries.
            if (transducer.Model == "Unknown")
            {
                return "Default";
            }
            return transducer.Serie;
        }
        private static string GetSafeWedgeSerie(IPhasedArrayProbe probe)
        {
            // Dual wedges keep their real series even when their model is "Contact" or "Unknown";
            // only single wedges of those models are mapped to "Default".
            if (probe.Wedge.IsDual)
            {
                return probe.Wedge.Serie;
            }
            if (probe.Wedge.Model == "Contact"
                || probe.Wedge.Model == "Unknown")
            {
                return "Default";
            }
            return probe.Wedge.Serie;
        }

        private static ProbeConfigurationType GetCompatibleWedgeConfigurationType(BusinessCore.IProbe probe)
        {
            ProbeConfigurationType configurationType = probe.ProbeConfigurationType;
            // The remapping happens only when DebugOptions.SupportSingleMatrixProbe is set;
            // otherwise the probe's own configuration type is returned unchanged.
            if (DebugOptions.SupportSingleMatrixProbe && probe.ProbeConfigurationType == ProbeConfigurationType.SingleMatrixArray)
            {
                configurationType = ProbeConfigurationType.SingleElement;
            }
            return configurationType;
        }
    }
}
