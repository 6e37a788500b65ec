/*
 * Builds default beam-generation parameter objects for conventional, sectorial, lateral sectorial,
 * linear, compound and custom formations from defaults captured once at construction. The
 * constructor reads the connector capabilities, creates default phased-array and conventional
 * probe builders, and caches the element counts, the DMA SM flag, a plate specimen and its
 * velocity. Each create method then builds a fresh probe result from a builder and wires it to
 * these cached pieces. The _state value set by OnStateChanged is passed into the phased-array
 * parameters created afterwards. Dispose releases the default velocity that the created parameter
 * objects were given.
 */
using System;
using BaseUtil.Net.Lock;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Builder;
using Minoza.BusinessCore.Capabilities;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.Mechanical;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Programming;
using Minoza.BusinessCore.RayTracing;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.FocalLaws;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.MultiElement;

namespace Minoza.BusinessCore.FocalLaws
{
    public sealed class DefaultBeamGenerationParametersFactory : IBeamGenerationParametersFactory, IDisposable
    {
        /// <summary>
        /// Outer limits in degrees for refracted angles; linear parameters narrow them further by
        /// the probe's maximum angle.
        /// </summary>
        public const double MinimalBeamRefractedAngle = -89.0;
        public const double MaximalBeamRefractedAngle = 89.0;
        /// <summary>
        /// Fixed resolution in degrees given to every refracted-angle bounded value built here and
        /// in linear parameters.
        /// </summary>
        public const double RefractedAngleResolution = 0.05;
        public const double DefaultRefractedAngle = 45.0;
        /// <summary>
        /// Starting angle for linear formations; the at-zero value below is used instead for
        /// LinearAtZero and CouplingCheck.
        /// </summary>
        public const double DefaultBeamRefractedAngle = 45.0;
        public const double DefaultBeamRefractedAngleAtZero = 0.0;
        /// <summary>
        /// Starting refracted angle for the conventional beam.
        /// </summary>
        public const double DefaultConventionalBeamRefractedAngle = 0.0;
        public const double MinimalElementStep = 0.5;
        public const double ElementStepResolution = 0.5;
        public const FocusingType DefaultFocusingDepthType = FocusingType.TrueDepthFocusing;
        /// <summary>
        /// First connector element passed to ScanElements for pulsing and, on the linear path only,
        /// for receiving; the other paths pass a literal 1 for receiving.
        /// </summary>
        public const int FirstConnectorPulsingElement = 1;
        public const int FirstConnectorReceivingElement = 1;

        /// <summary>
        /// Taken from the connector capabilities and cast to uint each time it is passed to
        /// ScanElements.
        /// </summary>
        private readonly int _connectorElementQuantity;
        /// <summary>
        /// Axis element counts of the default pulser, read once in the constructor; later builds of
        /// the probe do not refresh them.
        /// </summary>
        private readonly int _probePrimaryAxisElementQuantity;
        private readonly int _probeSecondaryAxisElementQuantity;

        private readonly bool _isProbeDmaSm;

        private readonly INotificationLock _notificationLock;

        private readonly PhasedArrayProbeBuilder _probeBuilder;
        private readonly ConventionalProbeBuilder _conventionalProbeBuilder;

        private readonly ConfigurationParameter _configParams;

        private readonly Specimen.Specimen _defaultSpecimen;
        private readonly Specimen.Velocity _defaultVelocity;

        /// <summary>
        /// Holds the last value given to OnStateChanged, or the default State value if none has
        /// arrived yet.
        /// </summary>
        private State _state;

        /// <summary>
        /// Set from the connector's channel quantity, not its element quantity, and passed to
        /// ScanElements as the aperture.
        /// </summary>
        internal int ConnectorElementAperture { get; }

        /// <summary>
        /// connectorCapabilities is dereferenced at once, so null raises NullReferenceException;
        /// configParams is stored without a check.
        /// </summary>
        public DefaultBeamGenerationParametersFactory(ConfigurationParameter configParams, INotificationLock notificationLock, PhasedArrayConnectorCapabilities connectorCapabilities)
        {
            _notificationLock = notificationLock ?? throw new ArgumentNullException(nameof(notificationLock));
            _connectorElementQuantity = connectorCapabilities.ElementQuantity;
            ConnectorElementAperture = connectorCapabilities.ChannelQuantity;
            _configParams = configParams;
            _probeBuilder = PhasedArrayProbeBuilder.CreateDefault(connectorCapabilities);
            // A probe is built here only to read the axis element counts and the DMA SM flag.
            PhasedArrayProbe probeResult = _probeBuilder.BuildResult();
            PhasedArrayTransducer probePulser = probeResult.Pulser;
            _probePrimaryAxisElementQuantity = probePulser.PrimaryAxis.ElementQuantity;
            _probeSecondaryAxisElementQuantity = probePulser.SecondaryAxis.ElementQuantity;
            _isProbeDmaSm = probeResult.IsProbeDmaSm;

            _conventionalProbeBuilder = ConventionalProbeBuilder.CreateDefault(connectorCapabilities.FrequencyCapabilities);

            _defaultSpecimen = new Specimen.Specimen(PartType.Plate, true);

            // Velocity derived from the material class of the default specimen's part; the other
            // two arguments are null.
            _defaultVelocity = new Specimen.Velocity(_defaultSpecimen.GetPart().MaterialClass, null, null);
        }

        /// <summary>
        /// Releases only the shared default velocity; the specimen and builders are not disposed.
        /// </summary>
        public void Dispose()
        {
            _defaultVelocity.Dispose();
        }

        /// <summary>Called on state change events.</summary>
        public void OnStateChanged(State state)
        {
            // Only stored; it affects parameter objects created after this call, not those already
            // created.
            _state = state;
        }

        /// <summary>
        /// The public create methods delegate to internal ones that return the concrete types used
        /// elsewhere in the assembly.
        /// </summary>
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

        internal ConventionalBeamGenerationParameters InternalCreateConventionalBeamGenerationParameters()
        {
            // Positioning starts with an invalid assembly identifier, as on every phased-array
            // path.
            var probePositioning = new ProbePositioning(ProbeAssemblyIdentifier.Invalid, false, _notificationLock);
            var builder = new BoundedValueBuilder<double>("ConventionalBeamGenerationParameters");
            builder.NotificationLock = _notificationLock;

            ConventionalProbe probe = _conventionalProbeBuilder.BuildResult();
            // The builder is reset before use; the angle is bounded to [-89, 89] degrees, starts
            // at 0 and moves in 0.05-degree steps.
            BoundedValue<double> refractedAngle = builder.Reset()
              .SetFullBoundary(MinimalBeamRefractedAngle, MaximalBeamRefractedAngle)
              .SetValue(DefaultConventionalBeamRefractedAngle)
              .SetFixedResolution(RefractedAngleResolution)
              .SetUnitType(UnitType.Degree)
              .BuildResult("RefractedAngle");

            var params_ = new ConventionalBeamGenerationParameters(
              _notificationLock,
              _defaultVelocity,
              _defaultSpecimen,
              probePositioning,
              refractedAngle,
              probe);
            return params_;
        }

        internal SectorialBeamGenerationParameters InternalCreateSectorialBeamGenerationParameters()
        {
            // Sectorial and lateral sectorial share one private builder that differs only in the
            // formation type given to ScanAngles and the parameters.
            return CreateSectorialBeamGenerationParameters(FormationType.Sectorial);
        }

        internal SectorialBeamGenerationParameters InternalCreateLateralSectorialBeamGenerationParameters()
        {
            return CreateSectorialBeamGenerationParameters(FormationType.LateralSectorial);
        }


        internal LinearBeamGenerationParameters InternalCreateLinearBeamGenerationParameters(
          FormationType formationType)
        {
            PhasedArrayProbe probe = _probeBuilder.BuildResult();
            // Overlap count is 2 only for a dual linear corrosion probe whose elements are
            // non-contiguous; e.g. a contiguous dual probe keeps 1.
            uint overlapCount = 1;
            if (probe.ProbeConfigurationType == ProbeConfigurationType.DualLinearCorrosion &&
              probe.AreElementsNonContiguous)
            {
                overlapCount = 2;
            }

            // The requested formation type is passed through to ScanElements, unlike the sectorial
            // path, which always passes Sectorial.
            var scanElements = new ScanElements(formationType, _notificationLock,
              (uint)_connectorElementQuantity,
              ConnectorElementAperture,
              _probePrimaryAxisElementQuantity,
              _probeSecondaryAxisElementQuantity,
              _isProbeDmaSm,
              FirstConnectorPulsingElement,
              overlapCount,
              FirstConnectorReceivingElement);

            var probePositioning = new ProbePositioning(ProbeAssemblyIdentifier.Invalid, false, _notificationLock);

            var parameters = new LinearBeamGenerationParameters(
              _notificationLock,
              probe,
              probePositioning,
              _defaultVelocity,
              _defaultSpecimen,
              scanElements,
              DefaultFocusingDepthType,
              _configParams,
              formationType,
              _state);

            return parameters;
        }

        internal CompoundBeamGenerationParameters InternalCreateCompoundBeamGenerationParameters()
        {
            // Compound parameters combine both angle and element scanning, so they receive both
            // ScanAngles and ScanElements.
            var scanAngles = new ScanAngles(FormationType.Compound, _notificationLock);
            PhasedArrayProbe probe = _probeBuilder.BuildResult();

            var scanElements = new ScanElements(FormationType.Compound, _notificationLock,
              (uint)_connectorElementQuantity,
              ConnectorElementAperture,
              _probePrimaryAxisElementQuantity,
              _probeSecondaryAxisElementQuantity,
              _isProbeDmaSm,
              FirstConnectorPulsingElement,
              1,
              1);

            var probePositioning = new ProbePositioning(ProbeAssemblyIdentifier.Invalid, false, _notificationLock);

            var parameters = new CompoundBeamGenerationParameters(
              _notificationLock,
              probe,
              probePositioning,
              _defaultVelocity,
              _defaultSpecimen,
              scanElements,
              scanAngles,
              DefaultFocusingDepthType,
              _configParams,
              _state);

            return parameters;
        }

        /// <summary>
        /// Custom parameters are built without the notification lock, positioning, focusing type,
        /// configuration or state.
        /// </summary>
        internal CustomBeamGenerationParameters InternalCreateCustomBeamGenerationParameters()
        {
            PhasedArrayProbe probe = _probeBuilder.BuildResult();

            var scanElements = new ScanElements(FormationType.Custom, _notificationLock,
              (uint)_connectorElementQuantity,
              ConnectorElementAperture,
              _probePrimaryAxisElementQuantity,
              _probeSecondaryAxisElementQuantity,
              _isProbeDmaSm,
              FirstConnectorPulsingElement,
              1,
              1);

            var parameters = new CustomBeamGenerationParameters(
              probe,
              _defaultVelocity,
              _defaultSpecimen,
              scanElements);

            return parameters;
        }

        /// <summary>
        /// Builds a new probe result on each call.
        /// </summary>
        internal PhasedArrayProbe GetDefaultProbe()
        {
            return _probeBuilder.BuildResult();
        }

        /// <summary>
        /// Same ScanElements arguments as the custom path, returned on its own.
        /// </summary>
        internal ScanElements GetScanElements()
        {
            return new ScanElements(FormationType.Custom, _notificationLock,
              (uint)_connectorElementQuantity,
              ConnectorElementAperture,
              _probePrimaryAxisElementQuantity,
              _probeSecondaryAxisElementQuantity,
              _isProbeDmaSm,
              FirstConnectorPulsingElement,
              1,
              1);
        }

        internal BeamSpreadUpdater CreateBeamSpreadUpdater()
        {
            // The updater receives the conventional pulser transducer builder itself rather than a
            // built probe.
            return new BeamSpreadUpdater(_conventionalProbeBuilder.PulserTransducerBuilder);
        }

        private SectorialBeamGenerationParameters CreateSectorialBeamGenerationParameters(FormationType formationType)
        {
            var scanAngles = new ScanAngles(formationType, _notificationLock);
            PhasedArrayProbe probe = _probeBuilder.BuildResult();

            // ScanElements always uses the Sectorial formation here, whatever formationType the
            // caller passed for the angles.
            var scanElements = new ScanElements(FormationType.Sectorial, _notificationLock,
              (uint)_connectorElementQuantity,
              ConnectorElementAperture,
              _probePrimaryAxisElementQuantity,
              _probeSecondaryAxisElementQuantity,
              _isProbeDmaSm,
              FirstConnectorPulsingElement,
              1,
              1);

            var probePositioning = new ProbePositioning(ProbeAssemblyIdentifier.Invalid, false, _notificationLock);

            var parameters = new SectorialBeamGenerationParameters(
              _notificationLock,
              probe,
              probePositioning,
              _defaultVelocity,
              _defaultSpecimen,
              scanAngles,
              scanElements,
              DefaultFocusingDepthType,
              _configParams,
              _state,
              formationType);

            return parameters;
        }
    }
}
