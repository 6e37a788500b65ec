/*
 * Connects the model's single element probe assemblies to conventional business probe assemblies,
 * turning model probes into business probes and reading business probes back. The base connector
 * drives the flow and calls the overrides here for probe keys, compatibility and naming rules, and
 * the writes that configure a pulser or receiver probe on a business assembly. Receiver writes
 * from model probes are gated by a read-only flag that mirrors CanConfigureReceiver of the first
 * business assembly; it is bound on attach and cleared on detach. Unknown probes live in editable
 * data source entries keyed by the assembly identifier, which ResetUnknownEditableProbeToDefault
 * fills with default values.
 */
namespace Minoza.Model.UltrasoundTechnology.SingleElement
{
 using System;
 using System.Collections.Generic;
 using System.Diagnostics.CodeAnalysis;
 using System.Linq;

 using BaseUtil.Net.Value;
 using BaseUtil.Net.Value.Presentation;
 using BaseUtil.Net.Value.Presentation.Builder;

 using Minoza.BusinessCore.Conventional;
 using Minoza.BusinessCore.Mechanical;

 using Minoza.Model.Playback;
 using Minoza.Model.Probe;
 using Minoza.Model.Setup;
 using Minoza.Model.Specimen;
 using Minoza.Model.Tool;

 using IBusinessProbeAssembly = Minoza.BusinessCore.Conventional.IConventionalProbeAssembly;
 using IBusinessProbe = Minoza.BusinessCore.Conventional.IConventionalProbe;
 using IBusinessProbeBuilder = Minoza.BusinessCore.Conventional.IConventionalProbeBuilder;
 using BusinessProbeFactoryType = Minoza.BusinessCore.Conventional.ConventionalProbe;
 using ITransducer = Minoza.BusinessCore.ITransducer;
 using IWedge = Minoza.BusinessCore.IWedge;

 internal class SingleElementConnector : ConnectorBase<IBusinessProbeAssembly, IBusinessProbe>, IInternalSingleElementConnector
 {
    #region Fields

    /// <summary>
    /// Mirrors CanConfigureReceiver of the first business assembly. Its source is rebound in
    /// AttachToBusiness and set to null in DetachFromBusiness. While it is false, receiver requests
    /// that come through ConfigureProbeInBusinessConnector with a model probe are dropped.
    /// </summary>
    private readonly ValueProperty<bool> _canConfigureReceiver;
    /// <summary>
    /// Selects the naming scheme in GetProbeName: when false, the UT-on-UT name comes from the
    /// business assembly; when true, the UT-on-PA name comes from the already used names and the
    /// current name.
    /// </summary>
    private readonly bool _isOnPhasedArrayConnector;

    #endregion

    #region Construction

    /// <summary>
    /// Validation runs after the base constructor has already been handed the same arguments, and
    /// an empty connector dictionary is rejected with ArgumentException. The field and the receiver
    /// flag are set before the probe assembly list starts empty and the connector events are
    /// registered.
    /// </summary>
    public SingleElementConnector(ProbeDataSources probeDataSources, IInternalDevice device, ISpecimen specimen, IReadOnlyDictionary<ProbeAssemblyIdentifier, IBusinessProbeAssembly> conventionalConnectors, Predicate<IBusinessProbeAssembly> isProbeAssemblyUsed,
    IMechanical businessMechanical, bool isOnPhasedArrayConnector, IChoiceValue<PulserPolarityType> pulserPolarities, IPlaybackCommandManager playbackCommandManager, IProbeAssemblyNamesGenerator probeNamesGenerator)
        : base(probeDataSources, device, conventionalConnectors, isProbeAssemblyUsed, businessMechanical, pulserPolarities, specimen, playbackCommandManager, probeNamesGenerator)
    {
       if (probeDataSources == null)
       {
          throw new ArgumentNullException(nameof(probeDataSources));
       }

       if (conventionalConnectors == null)
       {
          throw new ArgumentNullException(nameof(conventionalConnectors));
       }

       if (conventionalConnectors.Count == 0)
       {
          throw new ArgumentException(nameof(conventionalConnectors));
       }
       if (isProbeAssemblyUsed == null)
       {
          throw new ArgumentNullException(nameof(isProbeAssemblyUsed));
       }
       if (businessMechanical == null)
       {
          throw new ArgumentNullException(nameof(businessMechanical));
       }
       

       _isOnPhasedArrayConnector = isOnPhasedArrayConnector;
       // Passing the readonly field as an out argument lets the helper assign it, which C# allows
       // only from within the constructor.
       InitializeCanConfigureReceiver(out _canConfigureReceiver);
       UpdateProbeAssemblyList(new List<ProbeAssemblySetup>());

       RegisterToConnectorEvents();
    }
    #endregion

    #region Methods

    /// <summary>
    /// The receiver flag property is owned here, so it is disposed only on explicit disposal and
    /// before the base releases its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            _canConfigureReceiver.Dispose();
        }

        base.Dispose(disposing);
    }

    public void AttachToBusiness(IReadOnlyDictionary<ProbeAssemblyIdentifier, IBusinessProbeAssembly> businessConnectors)
    {
        // The flag is rebound only after the base attach, from the first entry BusinessConnectors
        // exposes at that point. With no entries, its source becomes null.
        base.AttachToBusiness(businessConnectors);

        //Only one connector. And we need to know if it's pitchcatch so we can authorize the probe configuration on the receiver.
        _canConfigureReceiver.ObservableValue = BusinessConnectors.Values.FirstOrDefault()?.CanConfigureReceiver;
    }

    public override void DetachFromBusiness()
    {
        // The flag's source is cleared before the base detach, so the flag stops following a
        // business assembly that is being released.
        _canConfigureReceiver.ObservableValue = null;
        base.DetachFromBusiness();
    }

    protected override IObservableValue<IBusinessProbe> GetConfiguredProbeValue(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
    {
        // Returns the observable for one side only. The pulser and receiver probes of an assembly
        // are read and written independently throughout this class.
        return isPulserProbe ? BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbePulser : BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbeReceiver;
    }

    /// <summary>
    /// Returns the probe itself or, if need be, a new probe built from the non-null parts.
    /// Under Pitch-Catch, a probe may have its transducer in the pulser and its wedge in the receiver. 
    /// </summary>
    protected override IBusinessProbe GetValidConfiguredProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
    {
        IBusinessProbe probe = isPulserProbe ? BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbePulser.Value : BusinessConnectors[probeAssemblyIdentifier].ConfiguredProbeReceiver.Value;
       
        // Somehow, the probe can be null if the UT level was used before the electronic setup was set on the AcquisitionSequencer
        // This can happen in the test environment.
        if (probe == null)
        {
            return null;
        }

        return ProbeDataSources.GetValidConventionalProbe(probe, probeAssemblyIdentifier );
    }

    protected override ProbeKey GetTransducerProbeKey(IBusinessProbe probe)
    {
        // Wedge series and model join the transducer key only for an integrated wedge; a separate
        // wedge leaves them empty, so the key depends on the transducer alone. For example, an
        // Unknown transducer without an integrated wedge gives a Probe key with serial Default,
        // model Unknown, its user-defined identifier, two empty wedge fields and the probe's
        // configuration type.
        string wedgeSerie = probe.IsIntegratedWedge ? probe.Wedge.Serie : String.Empty;
        string wedgeModel = probe.IsIntegratedWedge ? probe.Wedge.Model : String.Empty;
        return new ProbeKey(ProbeKeyType.Probe, GetSafeTransducerSerie(probe.Pulser), probe.Pulser.Model, probe.Pulser.UserDefinedIdentifier, wedgeSerie, wedgeModel, probe.ProbeConfigurationType);
    }

    protected override ProbeKey GetWedgeProbeKey(IBusinessProbe probe)
    {
        string wedgeSerialNumber = GetSafeWedgeSerie(probe.Wedge);

        // Contact and Unknown wedges get the serial Default, so the serial field of such keys does
        // not depend on the series the data source stored.
        return  new ProbeKey(ProbeKeyType.Wedge, wedgeSerialNumber, probe.Wedge.Model, probe.Wedge.UserDefinedIdentifier);
    }

    protected override IProbePositioning GetProbePositioning(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isReceiver)
    {
        // Missing positioning for this identifier and side is raised as an error instead of being
        // returned as null.
        if (!BusinessMechanical.TryGetProbePositioning(probeAssemblyIdentifier, isReceiver, out var probePositioning))
        {
            throw new InvalidOperationException("Cannot find probe positioning");
        }

        return probePositioning;
    }

    protected override bool IsIntegratedWedge(IBusinessProbe probe)
    {
        return probe.IsIntegratedWedge;
    }

    protected override void ConfigureProbeInBusinessConnector(IInternalProbe probe, ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
    {
        // Pulser requests are always applied. Receiver requests are dropped before any business
        // probe is built when the assembly cannot configure its receiver; for example,
        // isPulserProbe false with the flag false returns at once.
        if (!isPulserProbe && !_canConfigureReceiver.Value)
        {
            return;
        }

        BusinessProbeFactoryType businessProbe = GetBusinessProbe(probe, probeAssemblyIdentifier);

        ConfigureProbeInBusinessConnector(probeAssemblyIdentifier, businessProbe, isPulserProbe);
    }
    
    protected override void ConfigureProbeInBusinessConnector(ProbeAssemblyIdentifier probeAssemblyIdentifier, IBusinessProbe businessProbe, bool isPulserProbe)
    {
        // The wrapper for this side is held only for the duration of the business write and is
        // disposed even if the write throws. The same pattern guards the identifier update below.
        using (GetDisableProbeSynchronisationWrapper(isPulserProbe))
        {
            if (isPulserProbe)
            {
                // The pulser side uses ConfigureProbe and the receiver side
                // ConfigureProbeReceiver, matching the ConfiguredProbePulser and
                // ConfiguredProbeReceiver values read by GetConfiguredProbeValue.
                BusinessConnectors[probeAssemblyIdentifier].ConfigureProbe(businessProbe);
            }
            else
            {
                BusinessConnectors[probeAssemblyIdentifier].ConfigureProbeReceiver(businessProbe);
            }
        }
    }

    protected override void ChangeBusinessProbeSerialNumber(ProbeAssemblyIdentifier probeAssemblyIdentifier, IBusinessProbe businessProbe, bool isPulserProbe)
    {
        using (GetDisableProbeSynchronisationWrapper(isPulserProbe))
        {
            if (isPulserProbe)
            {
                BusinessConnectors[probeAssemblyIdentifier].SetConfiguredProbePulserUserDefinedIdentifiers(businessProbe);
            }
            else
            {
                BusinessConnectors[probeAssemblyIdentifier].SetConfiguredProbeReceiverUserDefinedIdentifiers(businessProbe);
            }
        }
    }

    /// <summary>
    /// A key from a non-conventional configuration never fits, whatever assembly it is checked
    /// against. A null identifier skips the unknown-probe check below.
    /// </summary>
    protected override bool IsProbeCompatible(ProbeKey probeKey, ProbeAssemblyIdentifier probeAssemblyIdentifier)
    {
        // Case probeConfiguration differs => no fit
        if (!probeKey.ProbeConfigurationType.IsConventional())
        {
            return false;
        }
        // Case unknown probe and not the same probeAssemblyIdentifier=> no fit
        if (probeAssemblyIdentifier != null && probeKey.IsUnknown())
        {
            // Unknown keys carry the assembly identifier as their user-defined identifier, as set
            // in ResetUnknownEditableProbeToDefault, so they fit only that assembly. With
            // identifier 2, a key holding "2" fits and one holding "3" does not.
            if (probeAssemblyIdentifier.Identifier.ToString() != probeKey.UserDefinedIdentifier)
            {
                return false;
            }
        }
        return true;
    }

    protected override void ConfigureDefaultProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, bool isPulserProbe)
    {
        IBusinessProbeAssembly probeAssembly = BusinessConnectors[probeAssemblyIdentifier];

        // Both unknown entries are fetched for dual element, matching the dual probe builder
        // created below.
        ProbeAdapter probe = ProbeDataSources.GetEditableUnknownProbe(probeAssemblyIdentifier.Identifier, ProbeConfigurationType.DualElement);
        ProbeAdapter wedge = ProbeDataSources.GetEditableUnknownWedge(probeAssemblyIdentifier.Identifier);
        // The builder below keeps its single element type, so the connector's editable unknown
        // single element probe is requested too, as when assemblies are built from a setup.
        ProbeDataSources.GetEditableUnknownProbe(probeAssemblyIdentifier.Identifier, ProbeConfigurationType.SingleElement);

        // The editable unknown entries are reset to defaults before the adapters are turned into
        // business probes below.
        ResetUnknownEditableProbeToDefault(probeAssemblyIdentifier, InspectionTechnique.Standard, ProbeConfigurationType.DualElement);

        IBusinessProbeBuilder builder = probeAssembly.EquipmentBuilderFactory.CreateDualProbeBuilder(true);

        // When either entry is missing, the builder is left uninitialised and its result is
        // configured as is.
        if (probe != null && wedge != null)
        {
            BusinessProbeFactoryType businessProbe = probe.BuildConventionalProbe();
            BusinessProbeFactoryType businessWedge = wedge.BuildConventionalProbe();

            builder.Initialize(businessProbe.Pulser, businessWedge.Wedge);
        }
        
        BusinessProbeFactoryType defaultProbe = builder.BuildResult();

        ConfigureProbeInBusinessConnector(probeAssemblyIdentifier, defaultProbe, isPulserProbe);
        // After the default probe is configured, the business assembly's pulser and receiver are
        // both reset, whichever side was requested.
        BusinessConnectors[probeAssemblyIdentifier].ResetPulserAndReceiver();
    }

    protected override string GetProbeName(ProbeAssemblyIdentifier probeAssemblyIdentifier, IReadOnlyList<string> usedNames, string currentName = null)
    {
        if (!_isOnPhasedArrayConnector)
        {
            return ProbeAssemblyNamesGenerator.GetNextUtOnUtProbeAssemblyName(BusinessConnectors[probeAssemblyIdentifier]);
        }

        return ProbeAssemblyNamesGenerator.GetNextUtOnPaProbeAssemblyName(usedNames, currentName);
    }

    protected override bool IsProbeConfigurationTypeSupported(ProbeAssemblyIdentifier probeAssemblyIdentifier, ProbeConfigurationType probeConfigurationType)
    {
        // Only the configuration type decides support; the identifier plays no part.
        return probeConfigurationType.IsConventional();
    }


    protected override void UpdateUnknownProbeFromBusinessProbe(ProbeAssemblyIdentifier probeAssemblyIdentifier, ConfiguredProbe modelProbe, IBusinessProbe businessProbe)
    {
        // Only unknown parts are copied back into their editable adapters: the transducer when the
        // pulser is unknown, and the wedge when it is separate and unknown. A value that is not a
        // ProbeAdapter is skipped by the as cast.
        if (businessProbe.Pulser.IsUnknown)
        {
            (modelProbe.ConfiguredTransducer.Value as ProbeAdapter)?.UpdateBuilderFromBusiness(businessProbe);
        }
        if (!businessProbe.IsIntegratedWedge && businessProbe.Wedge.IsUnknown)
        {
            (modelProbe.ConfiguredWedge.Value as ProbeAdapter)?.UpdateBuilderFromBusiness(businessProbe);
        }
    }

    #endregion

    #region Private Methods

    private void InitializeCanConfigureReceiver(out ValueProperty<bool> canConfigureReceiveProperty)
    {
        // Its source is the first business assembly's CanConfigureReceiver, so with no assemblies
        // the source is null. It is read-only because it only reflects the business value.
        canConfigureReceiveProperty = new ValuePropertyBuilder<bool>(nameof(InitializeCanConfigureReceiver))
                                        .SetSourceValue(BusinessConnectors.Values.FirstOrDefault()?.CanConfigureReceiver)
                                        .SetReadOnly()
                                        .BuildResult();
    }

    private ConventionalProbe GetBusinessProbe(IProbe probe, ProbeAssemblyIdentifier probeAssemblyIdentifier)
    {
        // Both casts throw InvalidCastException if the configured transducer or wedge is not a
        // ProbeAdapter. Each adapter is built into its own business probe, and only parts of those
        // probes are used below.
        ProbeAdapter configuredPulserTransducer = ((ProbeAdapter)probe.ConfiguredTransducer.Value);
        ProbeAdapter configuredReceiverWedge = ((ProbeAdapter)probe.ConfiguredWedge.Value);

        ConventionalProbe configuredPulserTransducerBusinessProbe = configuredPulserTransducer.BuildConventionalProbe();
        ConventionalProbe configuredReceiverWedgeBusinessProbe = configuredReceiverWedge.BuildConventionalProbe();

        bool isTransducerIntegratedWedge = probe.ConfiguredTransducer.Value.IsIntegratedWedge.Value;

        IBusinessProbeAssembly businessConnector = BusinessConnectors[probeAssemblyIdentifier];

        ConventionalProbe businessProbe;
        // An Unknown separate wedge is paired with the configured transducer's pulser in a dual
        // builder, without setting the integrated flag.
        if (configuredReceiverWedgeBusinessProbe.Wedge.Model == "Unknown" && !isTransducerIntegratedWedge)
        {
            IBusinessProbeBuilder wedgeOnlyBuilder = businessConnector.EquipmentBuilderFactory.CreateDualProbeBuilder(true);
            wedgeOnlyBuilder.Reset();
            wedgeOnlyBuilder.Initialize(configuredPulserTransducerBusinessProbe.Pulser, configuredReceiverWedgeBusinessProbe.Wedge);

            businessProbe = wedgeOnlyBuilder.BuildResult();
        }
        else if (configuredReceiverWedgeBusinessProbe.Wedge.Model == "Contact" && !isTransducerIntegratedWedge)
        {
            // A Contact separate wedge builds a contact probe from the whole transducer probe, so
            // the configured receiver wedge is not used.
            IConventionalContactProbeBuilder contactBuilder = businessConnector.EquipmentBuilderFactory.CreateContactProbeBuilder();
            contactBuilder.Reset();
            contactBuilder.Initialize(configuredPulserTransducerBusinessProbe);

            businessProbe = contactBuilder.BuildResult();
        }
        else
        {
            // Every other case lands here, including an integrated transducer whatever the wedge
            // model. The wedge is the transducer's own when integrated and the configured wedge
            // otherwise; for example, an integrated transducer with a Contact configured wedge
            // keeps its own wedge.
            IBusinessProbeBuilder builder = businessConnector.EquipmentBuilderFactory.CreateDualProbeBuilder(true);
            builder.Reset();
            builder.Initialize(configuredPulserTransducerBusinessProbe.Pulser, isTransducerIntegratedWedge ? configuredPulserTransducerBusinessProbe.Wedge : configuredReceiverWedgeBusinessProbe.Wedge);
            builder.IsIntegratedWedge.Value = isTransducerIntegratedWedge;

            businessProbe = builder.BuildResult();
        }

        // Whichever builder ran, the result takes its configuration type from the transducer
        // probe.
        businessProbe.ProbeConfigurationType = configuredPulserTransducerBusinessProbe.ProbeConfigurationType;

        return businessProbe;
    }

    /// <summary>
    /// Get the serial number cleaned from probe data source special value.
    /// </summary>
    private static string GetSafeTransducerSerie(ITransducer transducer)
    {
        // For example, model Unknown yields Default whatever the stored serial; every other model
        // keeps its serial.
        if (transducer.Model == "Unknown") 
        {
            return "Default";
        }

        return transducer.Serie;
    }

    /// <summary>
    /// Get the serial number cleaned from probe data source special value.
    /// </summary>
    private static string GetSafeWedgeSerie(IWedge wedge)
    {
        // Changing the default values for Unknown and Contact probes
        if (wedge.Model == "Contact" || wedge.Model == "Unknown")
        {
            return "Default";
        }
        return wedge.Serie;
    }
    
    protected override IBoundedValue<uint> GetBusinessConnectorPulserIndex(IBusinessProbeAssembly businessProbeAssembly)
    {
        return businessProbeAssembly.PulserIndex;
    }

    protected override IBoundedValue<uint> GetBusinessConnectorReceiverIndex(IBusinessProbeAssembly businessProbeAssembly)
    {
        return businessProbeAssembly.ReceiverIndex;
    }

    #endregion

    #region IExtractor implementation

    public void ApplySetup(SingleElementConnectorSetup singleElementConnectorSetup)
    {
        // Only the probe assemblies part of the setup is handed to the base.
        base.ApplySetup(singleElementConnectorSetup.ProbeAssembliesSetup);
    }

    public SingleElementConnectorSetup ExtractSetup()
    {
        // Each assembly contributes its own setup, in the order ProbeAssemblies yields them; no
        // assemblies gives an empty list.
        List<ProbeAssemblySetup> probeAssembliesSetup = ProbeAssemblies.Select(ProbeAssembly.ExtractSetup).ToList();
     
        var connectorSetup = new SingleElementConnectorSetup { ProbeAssembliesSetup = probeAssembliesSetup };

        return connectorSetup;
    }
    #endregion
    public void ResetUnknownEditableProbeToDefault(ProbeAssemblyIdentifier probeAssemblyIdentifier, InspectionTechnique inspectionTechnique, ProbeConfigurationType probeConfigurationType)
    {
        // Both parts use model Unknown, serial Default and the assembly identifier as user-defined
        // identifier, which the probe keys and IsProbeCompatible rely on. The wedge is kept
        // separate, not integrated.
        ConventionalProbe probeToConfigure = new ConventionalProbe
        {
            Pulser = new ConventionalTransducer()
            {
                Model = "Unknown",
                Serie = "Default",
                UserDefinedIdentifier = probeAssemblyIdentifier.Identifier.ToString(),
                InspectionFrequency = 5e6,
                RectangularElement = null,
                RoundElement = new ConventionalRoundElement { Diameter = 0.006, ElementX = 0, ElementY = 0, ElementThickness = 0 },
            },
            Wedge = new ConventionalWedge()
            {
                Model = "Unknown",
                Serie = "Default",
                UserDefinedIdentifier = probeAssemblyIdentifier.Identifier.ToString(),
                Angle = 70,
                Velocity = 2330,
                Delay = 2.4592e-6,
                WaveType = WaveType.Longitudinal,
                Inset = 0.00381,
                Offset = new ConventionalWedgeOffset
                {
                    Primary = -0.00542,
                    Secondary = 0.0,
                    Tertiary = 0.0
                }
            },
            ProbeConfigurationType = probeConfigurationType,
            IsIntegratedWedge = false
        };
        // For the Standard technique, the wedge's SetDefaultValues is applied on top of the
        // literal wedge values above; other techniques keep them as written.
        if (inspectionTechnique == InspectionTechnique.Standard)
        {
            probeToConfigure.Wedge.SetDefaultValues();
        }
        
       
        var unknownEditableProbe = ProbeDataSources.GetEditableUnknownProbe(probeAssemblyIdentifier.Identifier, probeConfigurationType);
        var unknownEditableWedge = ProbeDataSources.GetEditableUnknownWedge(probeAssemblyIdentifier.Identifier);
        // Each editable entry that exists is updated from the same probe; a missing entry is
        // skipped.
        if (unknownEditableProbe != null)
        {
            unknownEditableProbe.UpdateBuilderFromBusiness(probeToConfigure);
        }

        if (unknownEditableWedge != null)
        {
            unknownEditableWedge.UpdateBuilderFromBusiness(probeToConfigure);
        }

        // This step runs even when the probe entry is null, in which case null is the value
        // assigned.
        SetConfiguredTransducerToDualIfNeeded(unknownEditableProbe);
    }

    private void SetConfiguredTransducerToDualIfNeeded(IProbeData unknownEditableProbe)
    {
        // Picks the first assembly whose pulser is dual element and whose configured transducer is
        // a known probe; only that assembly is switched to the editable unknown probe.
        IProbeAssembly pitchCatchProbeAssembly = ProbeAssemblies.FirstOrDefault(p => p.Pulser.ProbeConfiguration == ProbeConfigurationType.DualElement && p.Pulser.ConfiguredTransducer.Value.ProbeKey.IsUnknown() == false);

        if (pitchCatchProbeAssembly != null)
        {
            pitchCatchProbeAssembly.Pulser.ConfiguredTransducer.Value = unknownEditableProbe;
        }
    }

 }
}
