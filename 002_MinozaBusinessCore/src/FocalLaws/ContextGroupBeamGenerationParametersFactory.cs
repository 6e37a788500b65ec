/*
 * Builds beam-generation parameter objects for one context group. The group's current parameters
 * are copied when their type and formation match the request; otherwise a default object from
 * DefaultBeamGenerationParametersFactory is created and filled with the group's common values.
 * SetContextGroup has to be called before any method that reads _contextGroup, and SetSpecimen
 * replaces the specimen used by later creations. Probes and receiver flags come only from the
 * first connector in the dictionary. CreateCopyOf creates a fresh object for the source's
 * formation type and then copies the source into it.
 */
namespace Minoza.BusinessCore.FocalLaws;

using Setup.FocalLaws;

using System;
using System.Collections.Generic;
using System.Linq;

using BaseUtil.Net.Lock;
using BaseUtil.Net.Value;

using Mechanical;
using Model.UltrasoundTechnology;

using PhasedArray;

using Setup;

using Specimen;

internal class ContextGroupBeamGenerationParametersFactory : IContextGroupBeamGenerationParametersFactory
{
    public IMechanical Mechanical { get; }
    public DefaultBeamGenerationParametersFactory DefaultBeamGenerationParametersFactory { get; }

    /// <summary>
    /// Only the first value in enumeration order is consulted, by GetProbe and GetHasReceiver.
    /// </summary>
    private readonly IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> _connectors;
    /// <summary>
    /// Null until SetContextGroup is called; most creation methods dereference it without a check.
    /// </summary>
    private PhasedArrayConventionalContextGroup _contextGroup;
    private ISpecimen _specimen;

    public ContextGroupBeamGenerationParametersFactory(DefaultBeamGenerationParametersFactory defaultFactory, IMechanical mechanical,
                                                       IReadOnlyDictionary<ConnectorIdentifier, IPhasedArrayConnector> connectors, ISpecimen specimen)
    {
        // Three dependencies are required, but the specimen may be null and is passed to created
        // parameters as it is.
        DefaultBeamGenerationParametersFactory = defaultFactory ?? throw new ArgumentNullException(nameof(defaultFactory));
        Mechanical = mechanical ?? throw new ArgumentNullException(nameof(mechanical));
        _connectors = connectors ?? throw new ArgumentNullException(nameof(connectors));
        _specimen = specimen;
    }

    /// <summary>
    /// Shares the default factory, the mechanical object and the same connector dictionary with the
    /// source factory, but not its context group, which must be set again.
    /// </summary>
    public ContextGroupBeamGenerationParametersFactory(ContextGroupBeamGenerationParametersFactory factory, ISpecimen specimen)
        : this(factory.DefaultBeamGenerationParametersFactory, factory.Mechanical, factory._connectors, specimen)
    {
    }

    public void SetContextGroup(IContextGroup contextGroup)
    {
        // A null group and a group of any other type both throw ArgumentException; in either case
        // the previous group is kept.
        _contextGroup = contextGroup as PhasedArrayConventionalContextGroup ??
                        throw new ArgumentException("contextGroup must be non-null and of type PhasedArrayConventionalContextGroup");
    }

    public void SetSpecimen(ISpecimen specimen)
    {
        _specimen = specimen;
    }

    public IConventionalBeamGenerationParameters CreateConventionalBeamGenerationParameters()
    {
        return InternalCreateConventionalBeamGenerationParameters();
    }
    public ISectorialBeamGenerationParameters CreateSectorialBeamGenerationParameters()
    {
        return InternalCreateSectorialBeamGenerationParameters();
    }
    public ISectorialBeamGenerationParameters CreateLateralSectorialBeamGenerationParameters()
    {
        return InternalCreateLateralSectorialBeamGenerationParameters();
    }
    public ILinearBeamGenerationParameters CreateLinearBeamGenerationParameters(FormationType formationType)
    {
        return InternalCreateLinearBeamGenerationParameters(formationType);
    }
    public ICompoundBeamGenerationParameters CreateCompoundBeamGenerationParameters()
    {
        return InternalCreateCompoundBeamGenerationParameters();
    }

    /// <summary>
    /// Any parameters that are not phased-array, including null, lead to a conventional object.
    /// </summary>
    public ICommonBeamGenerationParameters RecreateBeamGenerationParameters()
    {
        return _contextGroup.BeamGenerationParameters is IPhasedArrayBeamGenerationParameters
               ? InternalRecreatePhasedArrayBeamGenerationParameters()
               : InternalCreateConventionalBeamGenerationParameters();
    }

    /// <summary>
    /// Linear, LinearAtZero and CouplingCheck share the linear path. Custom and Conventional are
    /// rejected here, unlike in CreateNewParameters.
    /// </summary>
    public ICommonBeamGenerationParameters CreatePaBeamGenerationParameters(FormationType formationType)
    {
        switch (formationType)
        {
            case FormationType.Compound:
                return CreateCompoundBeamGenerationParameters();
            case FormationType.Linear:
            case FormationType.LinearAtZero:
            case FormationType.CouplingCheck:
                return CreateLinearBeamGenerationParameters(formationType);
            case FormationType.Sectorial:
                return CreateSectorialBeamGenerationParameters();
            case FormationType.LateralSectorial:
                return CreateLateralSectorialBeamGenerationParameters();
            default:
                throw new NotSupportedException($"Invalid configuration type: {formationType}");
        }
    }

    /// <summary>
    /// Throws when the mechanical object has no positioning for the group's probe assembly.
    /// Otherwise it copies the group's conventional parameters, or a default object if the group
    /// holds another type, and binds the copy to that positioning and the group's notification
    /// lock.
    /// </summary>
    public ConventionalBeamGenerationParameters InternalCreateConventionalBeamGenerationParameters()
    {
        if (!Mechanical.TryGetProbePositioning(_contextGroup.ProbeAssemblyIdentifier, false, out var probePositioning))
        {
            throw new InvalidProgramException("ProbePositioning must exist");
        }

        return new ConventionalBeamGenerationParameters(_contextGroup.BeamGenerationParameters as ConventionalBeamGenerationParameters ??
                                                        DefaultBeamGenerationParametersFactory.InternalCreateConventionalBeamGenerationParameters(),
                                                        probePositioning, _contextGroup.NotificationLock);
    }

    /// <summary>
    /// If the group's parameters are configurable phased-array parameters with a formation other
    /// than Sectorial, a default sectorial object takes on the group's common values. If they
    /// already report Sectorial, they are cast to SectorialBeamGenerationParameters and copied.
    /// </summary>
    public SectorialBeamGenerationParameters InternalCreateSectorialBeamGenerationParameters()
    {
        IConfigurablePhasedArrayBeamGenerationParameters groupParameters = (_contextGroup.BeamGenerationParameters as IConfigurablePhasedArrayBeamGenerationParameters ??
                                                                            DefaultBeamGenerationParametersFactory.InternalCreateSectorialBeamGenerationParameters());

        IPhasedArrayProbe probe = GetProbe(_contextGroup.ProbeAssemblyIdentifier);
        SectorialBeamGenerationParameters result;
        if (groupParameters.BeamFormationType != FormationType.Sectorial)
        {
            result = DefaultBeamGenerationParametersFactory.InternalCreateSectorialBeamGenerationParameters();
            SetCommonPhasedArrayValues(result, groupParameters, probe);
        }
        else
        {
            result = new SectorialBeamGenerationParameters((SectorialBeamGenerationParameters)groupParameters);
            // Only the copy path refreshes HasReceiver from the connector; the other path takes
            // the group's HasReceiver through SetCommonPhasedArrayValues.
            result.HasReceiver = GetHasReceiver(_contextGroup.ProbeAssemblyIdentifier);
        }
        return result;
    }

    /// <summary>
    /// Same pattern as the sectorial method, keyed on LateralSectorial; both methods return
    /// SectorialBeamGenerationParameters.
    /// </summary>
    public SectorialBeamGenerationParameters InternalCreateLateralSectorialBeamGenerationParameters()
    {
        IConfigurablePhasedArrayBeamGenerationParameters groupParameters = (_contextGroup.BeamGenerationParameters as IConfigurablePhasedArrayBeamGenerationParameters ??
                                                                            DefaultBeamGenerationParametersFactory.InternalCreateLateralSectorialBeamGenerationParameters());

        IPhasedArrayProbe probe = GetProbe(_contextGroup.ProbeAssemblyIdentifier);
        SectorialBeamGenerationParameters result;
        if (groupParameters.BeamFormationType != FormationType.LateralSectorial)
        {
            result = DefaultBeamGenerationParametersFactory.InternalCreateLateralSectorialBeamGenerationParameters();
            SetCommonPhasedArrayValues(result, groupParameters, probe);
        }
        else
        {
            result = new SectorialBeamGenerationParameters((SectorialBeamGenerationParameters)groupParameters);
            result.HasReceiver = GetHasReceiver(_contextGroup.ProbeAssemblyIdentifier);
        }
        return result;
    }

    /// <summary>
    /// Copies the group's custom parameters, or a default custom object when the group holds
    /// another type.
    /// </summary>
    public CustomBeamGenerationParameters InternalCreateCustomBeamGenerationParameters()
    {
        return new CustomBeamGenerationParameters(_contextGroup.BeamGenerationParameters as CustomBeamGenerationParameters ??
                                                  DefaultBeamGenerationParametersFactory.InternalCreateCustomBeamGenerationParameters());
    }

    /// <summary>
    /// The requested formation is compared exactly, so a group in Linear that is asked for
    /// LinearAtZero gets a fresh default LinearAtZero object rather than a copy.
    /// </summary>
    public LinearBeamGenerationParameters InternalCreateLinearBeamGenerationParameters(FormationType formationType)
    {
        IConfigurablePhasedArrayBeamGenerationParameters groupParameters = (_contextGroup.BeamGenerationParameters as IConfigurablePhasedArrayBeamGenerationParameters ??
                                                                            DefaultBeamGenerationParametersFactory.InternalCreateLinearBeamGenerationParameters(formationType));
        // Reached only when the group has no configurable phased-array parameters and the default
        // factory also returns null.
        if (groupParameters == null)
        {
            throw new InvalidOperationException("Can't create beam parameters from a not configured group");
        }

        LinearBeamGenerationParameters result;
        IPhasedArrayProbe probe = GetProbe(_contextGroup.ProbeAssemblyIdentifier);

        if (DoesFormationNeedToChange(formationType, groupParameters.BeamFormationType))
        {
            result = DefaultBeamGenerationParametersFactory.InternalCreateLinearBeamGenerationParameters(formationType);
            SetCommonPhasedArrayValues(result, groupParameters, probe);
        }
        else
        {
            // No HasReceiver refresh happens here, unlike in the sectorial methods.
            result = new LinearBeamGenerationParameters((LinearBeamGenerationParameters)groupParameters);
        }

        return result;
    }

    private static bool DoesFormationNeedToChange(FormationType newFormationType, FormationType oldFormationType)
    {
        return newFormationType != oldFormationType;
    }

    /// <summary>
    /// Mirrors the linear method, with Compound as the only matching formation.
    /// </summary>
    public CompoundBeamGenerationParameters InternalCreateCompoundBeamGenerationParameters()
    {
        IConfigurablePhasedArrayBeamGenerationParameters groupParameters = (_contextGroup.BeamGenerationParameters as IConfigurablePhasedArrayBeamGenerationParameters ??
                                                                            DefaultBeamGenerationParametersFactory.InternalCreateCompoundBeamGenerationParameters());
        if (groupParameters == null)
        {
            throw new InvalidOperationException("Can't create beam parameters from unconfigured group");
        }

        CompoundBeamGenerationParameters result;
        IPhasedArrayProbe probe = GetProbe(_contextGroup.ProbeAssemblyIdentifier);
        if (groupParameters.BeamFormationType != FormationType.Compound)
        {
            result = DefaultBeamGenerationParametersFactory.InternalCreateCompoundBeamGenerationParameters();
            SetCommonPhasedArrayValues(result, groupParameters, probe);
        }
        else
        {
            result = new CompoundBeamGenerationParameters((CompoundBeamGenerationParameters)groupParameters);
        }

        return result;
    }
        
    internal CustomBeamGenerationParameters CreateCustomBeamGenerationParameters()
    {
        return DefaultBeamGenerationParametersFactory.InternalCreateCustomBeamGenerationParameters();
    }

    /// <summary>
    /// Without a context group the arguments are ignored and a plain default is returned. Otherwise
    /// element numbers are built 1-based from the laws. For example, with offset 0, nine laws whose
    /// first pulsers are 0 to 8, and a last emitter number of 15, first is 0+0+1=1, last is
    /// 0+8+15+1=24, and aperture is ElementsPerLaw. An empty Laws list throws from First().
    /// </summary>
    internal CustomBeamGenerationParameters CreateCustomBeamGenerationParameters(uint firstPulsingElement, uint firstReceivingElement, LawsConfiguration lawsConfiguration)
    {
        if (_contextGroup == null)
        {
            return CreateCustomBeamGenerationParameters();
        }

        ScanElements scanElements = DefaultBeamGenerationParametersFactory.GetScanElements();

        var firstElem = lawsConfiguration.PulserElementOffset + lawsConfiguration.Laws.First().FirstPulser + 1;
        var lastElem = lawsConfiguration.PulserElementOffset + lawsConfiguration.Laws.Last().FirstPulser + lawsConfiguration.Laws.Last().Elements.Last().EmitterNumber + 1;
        var aperture = lawsConfiguration.ElementsPerLaw;
        // Only FormationType.Linear gets an element step; every other formation, LinearAtZero
        // included, uses the compound setter, which takes no step.
        if (lawsConfiguration.FormationType == FormationType.Linear)
        {
            var elementStep = GetElementStep(lawsConfiguration.Laws);
            scanElements.SetAllLinearValuesAtOnceWithoutNotifying((int)firstElem, (int)lastElem, (int)aperture, elementStep);
        }
        else
        {
            scanElements.SetAllCompoundValuesAtOnceWithoutNotifying((int)firstElem, (int)lastElem, (int)aperture);
        }

        // The connector's first pulsing and receiving elements are set after the element range has
        // been written.
        scanElements.SetConnectorFirstPulsingElement(firstPulsingElement);
        scanElements.SetConnectorFirstReceivingElement(firstReceivingElement);

        return new CustomBeamGenerationParameters(GetProbe(_contextGroup.ProbeAssemblyIdentifier), _contextGroup.Velocity, _specimen, scanElements);
    }

    /// <summary>
    /// The step is the gap between the first pulsers of the first two laws, so 0 and 2 gives 2;
    /// later laws are not checked. Zero or one law gives 1.
    /// </summary>
    private static double GetElementStep(IReadOnlyList<LawConfiguration> laws)
    {
        if (laws.Count > 1)
        {
            return laws[1].FirstPulser - laws[0].FirstPulser;
        }

        return 1;
    }

    /// <summary>
    /// Dispatches on the interface type and then the formation. A sectorial object with another
    /// formation falls through to the linear and compound checks, and anything left over, including
    /// null, throws InvalidOperationException.
    /// </summary>
    public PhasedArrayBeamGenerationParameters InternalRecreatePhasedArrayBeamGenerationParameters()
    {
        var currentBeamGenerationParameters = _contextGroup.BeamGenerationParameters;

        if (currentBeamGenerationParameters is ISectorialBeamGenerationParameters)
        {
            if (currentBeamGenerationParameters.BeamFormationType == FormationType.Sectorial)
            {
                return InternalCreateSectorialBeamGenerationParameters();
            }
            if (currentBeamGenerationParameters.BeamFormationType == FormationType.LateralSectorial)
            {
                return InternalCreateLateralSectorialBeamGenerationParameters();
            }
        }
        if (currentBeamGenerationParameters is ILinearBeamGenerationParameters)
        {
            return InternalCreateLinearBeamGenerationParameters(currentBeamGenerationParameters.BeamFormationType);
        }
        if (currentBeamGenerationParameters is ICompoundBeamGenerationParameters)
        {
            return InternalCreateCompoundBeamGenerationParameters();
        }

        throw new InvalidOperationException();
    }

    /// <summary>
    /// The new object starts from the group's or the default values before the source's values
    /// overwrite them through CopyFromSourceParameters.
    /// </summary>
    public ICommonBeamGenerationParameters CreateCopyOf(ICommonBeamGenerationParameters sourceParameters)
    {
        var destinationParameters = CreateNewParameters(sourceParameters.BeamFormationType);
        destinationParameters.CopyFromSourceParameters(sourceParameters);
        return destinationParameters as ICommonBeamGenerationParameters;
    }

    /// <summary>
    /// Covers every formation that CreatePaBeamGenerationParameters handles, plus Custom and
    /// Conventional.
    /// </summary>
    private IBeamGenerationParametersCopyable CreateNewParameters(FormationType type)
    {
        switch (type)
        {
            case FormationType.Compound:
                return InternalCreateCompoundBeamGenerationParameters();
            case FormationType.Linear:
            case FormationType.LinearAtZero:
            case FormationType.CouplingCheck:
                return InternalCreateLinearBeamGenerationParameters(type);
            case FormationType.Sectorial:
                return InternalCreateSectorialBeamGenerationParameters();
            case FormationType.LateralSectorial:
                return InternalCreateLateralSectorialBeamGenerationParameters();
            case FormationType.Custom:
                return InternalCreateCustomBeamGenerationParameters();
            case FormationType.Conventional:
                return InternalCreateConventionalBeamGenerationParameters();
            default:
                throw new NotSupportedException("The parameters you want to create are not phased array or conventional.");
        }
    }

    /// <summary>
    /// Does nothing when the previous parameters have no positioning. A previous positioning with a
    /// valid identifier is reused; otherwise the group's own positioning is looked up, and if that
    /// lookup fails, beamParameters keeps whatever it had.
    /// </summary>
    public void InjectProbePositioning(ICommonBeamGenerationParameters beamParameters, ICommonBeamGenerationParameters previousParameters)
    {
        if (previousParameters.ProbePositioning == null)
        {
            return;
        }

        if (previousParameters.ProbePositioning.ProbeAssemblyIdentifier != ProbeAssemblyIdentifier.Invalid)
        {
            beamParameters.ProbePositioning = previousParameters.ProbePositioning;
        }
        else if (Mechanical.TryGetProbePositioning(_contextGroup.ProbeAssemblyIdentifier, false, out var probePositioning))
        {
            beamParameters.ProbePositioning = probePositioning;
        }
    }

    /// <summary>
    /// Copies only connector first elements, the focus depth value when present, focusing type and
    /// HasReceiver from the group's parameters. The specimen comes from this factory, the probe
    /// from the caller and the velocity from the group; element ranges and angles keep the values
    /// of the new object.
    /// </summary>
    private void SetCommonPhasedArrayValues(IConfigurablePhasedArrayBeamGenerationParameters commonParameters, IConfigurablePhasedArrayBeamGenerationParameters groupParameters, IPhasedArrayProbe probe)
    {
        commonParameters.ScanElements.SetConnectorFirstPulsingElement(groupParameters.ScanElements.ConnectorFirstPulsingElement);
        commonParameters.ScanElements.SetConnectorFirstReceivingElement(groupParameters.ScanElements.ConnectorFirstReceivingElement);

        if (groupParameters.FocusDepth != null)
        {
            commonParameters.FocusDepth.Value = groupParameters.FocusDepth.Value;
        }

        commonParameters.Specimen = _specimen;
        commonParameters.Probe = probe;
        commonParameters.Velocity = _contextGroup.Velocity;
        commonParameters.FocusingDepthType = groupParameters.FocusingDepthType;
        commonParameters.HasReceiver = groupParameters.HasReceiver;

        InjectProbePositioning(commonParameters, groupParameters);
    }

    /// <summary>
    /// The default probe is fetched first and kept when there is no connector or the assembly is
    /// not found; otherwise the assembly's configured probe pulser value is returned.
    /// </summary>
    private IPhasedArrayProbe GetProbe(ProbeAssemblyIdentifier probeAssemblyId)
    {
        IPhasedArrayProbe defaultProbe = DefaultBeamGenerationParametersFactory.GetDefaultProbe();

        IPhasedArrayConnector currentConnector = _connectors.Values.FirstOrDefault();
        IPhasedArrayProbeAssembly probeAssembly;
        if (currentConnector != null && currentConnector.TryGetProbeAssembly(probeAssemblyId, out probeAssembly))
        {
            defaultProbe = probeAssembly.ConfiguredProbePulser.Value;
        }

        return defaultProbe;
    }

    /// <summary>
    /// Returns false when there is no connector, the assembly is absent, or its receiver is not
    /// configured.
    /// </summary>
    private bool GetHasReceiver(ProbeAssemblyIdentifier childProbeAssemblyIdentifier)
    {
        IPhasedArrayConnector currentConnector = _connectors.Values.FirstOrDefault();
        IPhasedArrayProbeAssembly probeAssembly;
        return currentConnector != null &&
               currentConnector.TryGetProbeAssembly(childProbeAssemblyIdentifier, out probeAssembly) &&
               probeAssembly.IsReceiverConfigured;
    }
}
