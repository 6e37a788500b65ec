/*
 * Flattens every device's conventional and phased-array setups into one list of domain Probe
 * objects. Probe ids and wedge ids come from two counters that the add methods share by ref, so
 * numbering continues across all devices and both technologies. For each device, conventional
 * assemblies come first, then each phased-array connector: first its conventional assemblies,
 * which are named "PA" and get pin ids, then its phased-array assemblies. Each pulser or receiver
 * probe is recorded in the caller's dictionary under (device index, assembly identifier,
 * is-receiver) so later conversion can find its probe id. A wedge that counts as default becomes a
 * fluid column instead of a wedge association.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.Domain.Setup.Enums;
using Minoza.Domain.Setup.Probe;
using Minoza.Domain.Setup.Wedge;
using Minoza.Model.Setup;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    /// <summary>
    /// Holds no state of its own; all numbering lives in the counters and dictionary that callers
    /// pass in.
    /// </summary>
    public static class ProbesConverter
    {
        /// <summary>
        /// Convert Probes.
        /// </summary>
        /// <param name="setup"></param>
        /// <param name="storeAttachedConnectorIdProbeId"></param>
        /// <returns></returns>
        public static List<Probe> ConvertProbes(Model.Tool.Setup setup,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId)
        {
            // Probes are appended in device order, and within a device conventional before phased
            // array, so list order matches probe id order.
            var probes = new List<Probe>();
            // Both counters start at 0 once for the whole setup, not per device. Example: if
            // device 0 yields three probes, the first probe of device 1 gets id 3.
            var idProbe = 0u;
            var wedgeId = 0u;

            // The loop bound comes from Business.DeviceSetups, while Model.DeviceSetups is read at
            // the same index, so the model list needs at least as many entries or indexing throws.
            for (var deviceIndex = 0; deviceIndex < setup.Business.DeviceSetups.Count; deviceIndex++)
            {
                var deviceSetup = setup.Business.DeviceSetups[deviceIndex];
                var modelDeviceSetup = setup.Model.DeviceSetups[deviceIndex];

                var conventionalConnectors = deviceSetup.ConventionalTechnology.ProbeAssemblies;
                var phasedArrayConnectors = deviceSetup.PhasedArrayTechnology.Connectors;
                // The model-side single-element setup is used further down only to look up each
                // assembly's physical connector identifier.
                var singleElementConventionalSetup =
                    DomainConverterUtils.GetSingleElementConnectorSetupFromConventionalTechnology(
                        modelDeviceSetup);
                // The counters are passed by ref so the phased-array pass below continues from
                // where the conventional pass stopped.
                AddConventionalProbesToList(conventionalConnectors, probes, ref idProbe, ref wedgeId,
                    storeAttachedConnectorIdProbeId, singleElementConventionalSetup, deviceIndex);

                // Phased-array connectors use their own single-element setup, which is also handed
                // to the conventional assemblies nested inside them.
                var singleElementPhasedArraySetup =
                    DomainConverterUtils.GetSingleElementConnectorSetupFromPhasedArrayTechnology(
                        modelDeviceSetup);
                // After this call, idProbe equals the number of probes emitted so far.
                AddPhasedArrayProbesToList(phasedArrayConnectors, probes, ref idProbe, ref wedgeId,
                    storeAttachedConnectorIdProbeId, singleElementPhasedArraySetup, deviceIndex);
            }

            // The dictionary has been filled as a side effect and now maps each emitted role to
            // its probe id.
            return probes;
        }

        /// <summary>
        /// Builds a single-element probe. Exactly one of conventionalRound or
        /// conventionalRectangular is set, chosen by whether RoundElement is null, so
        /// RectangularElement must be present whenever RoundElement is null. A wedge association is
        /// made only when a wedge id is passed and the wedge is not default. A default wedge
        /// instead becomes a fluid column copied from its properties and positioning. A null wedge
        /// yields no fluid column.
        /// </summary>
        private static Probe ConvertProbeConventional(ConventionalProbeSetup probeSetup, uint idProbe,
            uint? pinIdSetup, string connectorName, ProbePositioningSetup probePositioning, int mountingLocationId,
            int deviceIndex, uint? wedgeId = null)
        {
            var transducerSetup = probeSetup.Pulser;

            // Null when there is no round element; in that case the round branch is not built, so
            // the default(double) fallback is not reached.
            var diameter = ConvertDiameter(transducerSetup.RoundElement);

            // Both the round and rectangular shapes carry one element with id 0 on the given
            // acquisition unit. The pin id is only non-null when the caller is on a phased-array
            // connector.
            return new Probe
            {
                id = idProbe,
                model = transducerSetup.ModelName,
                serie = transducerSetup.Serie,
                conventionalRound = transducerSetup.RoundElement == null
                    ? null
                    : new ConventionalRound
                    {
                        centralFrequency = transducerSetup.Frequency,
                        diameter = diameter != null
                            ? diameter.Value
                            : default(double),
                        elements = new List<Element>
                        {
                            new Element
                            {
                                // The lone element is always numbered 0, because a conventional
                                // probe has a single element.
                                id = 0,
                                pinId = pinIdSetup == null
                                    ? default(uint?)
                                    : pinIdSetup,
                                acquisitionUnitId = (uint)deviceIndex,
                                connectorName = connectorName
                            }
                        }
                    },
                conventionalRectangular = transducerSetup.RoundElement != null
                    ? null
                    : new ConventionalRectangular
                    {
                        centralFrequency = transducerSetup.Frequency,
                        length = transducerSetup.RectangularElement.Length,
                        width = transducerSetup.RectangularElement.Width,
                        elements = new List<Element>
                        {
                            new Element
                            {
                                // Same element layout as the round case, so the pin and connector
                                // data do not depend on the element shape.
                                id = 0,
                                pinId = pinIdSetup == null
                                    ? default(uint?)
                                    : pinIdSetup,
                                acquisitionUnitId = (uint)deviceIndex,
                                connectorName = connectorName
                            }
                        }
                    },
                wedgeAssociation = wedgeId == null || IsDefaultProbe(probeSetup.Wedge)
                    ? null
                    : new WedgeAssociation
                    {
                        wedgeId = wedgeId.Value,
                        mountingLocationId = (uint)mountingLocationId
                    },
                fluidColumn = !IsDefaultProbe(probeSetup.Wedge) ? null : new FluidColumn()
                {
                    name = probeSetup.Wedge.Serie,
                    longitudinalVelocity = probeSetup.Wedge.Velocity,
                    wedgeAngle = probeSetup.Wedge.Angle,
                    primaryOffset = probeSetup.Wedge.Offset.Primary,
                    secondaryOffset = probeSetup.Wedge.Offset.Secondary,
                    tertiaryOffset = probeSetup.Wedge.Offset.Tertiary,
                    positioning = ConvertPositioning(probePositioning),
                    nominalHeight = probeSetup.Wedge.Height
                }
            };
        }

        /// <summary>
        /// Null in, null out; otherwise the diameter is copied unchanged.
        /// </summary>
        private static double? ConvertDiameter(ConventionalRoundElementSetup roundElement)
        {
            if (roundElement == null)
            {
                return null;
            }

            return roundElement.Diameter;
        }

        /// <summary>
        /// The primary reference point is always made non-positive and the secondary one
        /// non-negative. Example: -5 or 5 gives a primary of -5 and a secondary of 5. The secondary
        /// element length comes from Elevation, not SecondaryAxis.ElementLength. The association
        /// always uses mounting location 0. With no wedge id there is no association, and a null
        /// wedge setup gives no fluid column.
        /// </summary>
        private static Probe ConvertProbePhasedArrayLinear(PhasedArrayTransducerSetup transducerSetup, uint idProbe,
            uint elementOffset, ProbePositioningSetup probePositioning, int deviceIndex,
            uint? wedgeId = null, PhasedArrayWedgeSetup wedgeSetup = null)
        {
            return new Probe
            {
                id = idProbe,
                model = transducerSetup.Model,
                serie = transducerSetup.Serie,
                phasedArrayLinear = new PhasedArrayLinear
                {
                    centralFrequency = transducerSetup.Frequency,
                    elements = ConvertPhasedArrayElements(transducerSetup, elementOffset, deviceIndex),
                    primaryAxis = new Axis
                    {
                        elementGap = transducerSetup.PrimaryAxis.ElementGap,
                        elementQuantity = transducerSetup.PrimaryAxis.ElementQuantity,
                        elementLength = transducerSetup.PrimaryAxis.ElementLength,
                        referencePoint = -Math.Abs(transducerSetup.PrimaryAxis.ReferencePoint),
                        casingLength = transducerSetup.PrimaryAxis.CasingLength
                    },
                    secondaryAxis = new Axis
                    {
                        elementGap = transducerSetup.SecondaryAxis.ElementGap,
                        elementQuantity = transducerSetup.SecondaryAxis.ElementQuantity,
                        elementLength = transducerSetup.Elevation,
                        referencePoint = Math.Abs(transducerSetup.SecondaryAxis.ReferencePoint),
                        casingLength = transducerSetup.SecondaryAxis.CasingLength
                    }
                },
                wedgeAssociation = wedgeId == null || IsDefaultProbe(wedgeSetup)
                    ? null
                    : new WedgeAssociation
                    {
                        wedgeId = wedgeId.Value,
                        mountingLocationId = 0, // The mounting location, for phasedArray is always 0 for this time (updated must be done after).
                        orientation = MountingOrientation.Normal
                    },
                fluidColumn = !IsDefaultProbe(wedgeSetup) ? null : new FluidColumn()
                {
                    name = wedgeSetup.Serie,
                    longitudinalVelocity = wedgeSetup.Velocity,
                    wedgeAngle = wedgeSetup.Angle,
                    primaryOffset = wedgeSetup.Offset.Primary,
                    secondaryOffset = wedgeSetup.Offset.Secondary,
                    tertiaryOffset = wedgeSetup.Offset.Tertiary,
                    positioning = ConvertPositioning(probePositioning),
                    nominalHeight = wedgeSetup.Height
                }
            };
        }

        /// <summary>
        /// Convert a Probe Dual Phased array linear.
        /// </summary>
        /// <param name="transducerSetup">The transducer setup.</param>
        /// <param name="idProbe">The index probe.</param>
        ///<param name="elementOffset">The element Offset.</param>
        ///<param name="probePositioning">The probe positioning.</param>
        ///<param name="wedgeId">The wedge global Id</param>
        /// <param name="wedgeSetup">The wedge setup.</param>
        /// <param name="mountingLocation">The mounting Location id.</param>
        /// <param name="deviceIndex">Index of the device.</param>
        /// <param name="invertSecondaryOffset">Indicate if we want to invert the secondary offset</param>
        /// <returns>The <see cref="Probe"/>.</returns>
        public static Probe ConvertProbeDualPhasedArrayLinear(PhasedArrayTransducerSetup transducerSetup, uint idProbe,
            uint elementOffset, ProbePositioningSetup probePositioning, PhasedArrayDualWedgeSetup wedgeSetup,
            uint wedgeId, uint mountingLocation, int deviceIndex, bool invertSecondaryOffset = false)
        {
            // Differs from the single-wedge version in three ways. The secondary element length is
            // read from SecondaryAxis.ElementLength. The sign of the secondary reference point
            // follows invertSecondaryOffset: 3 becomes -3 when true and 3 when false. The wedge id
            // is always supplied, so only the default check suppresses the association. The fluid
            // column also carries roof and squint angles.
            return new Probe
            {
                id = idProbe,
                model = transducerSetup.Model,
                serie = transducerSetup.Serie,
                phasedArrayLinear = new PhasedArrayLinear
                {
                    centralFrequency = transducerSetup.Frequency,
                    elements = ConvertPhasedArrayElements(transducerSetup, elementOffset, deviceIndex),
                    primaryAxis = new Axis
                    {
                        elementGap = transducerSetup.PrimaryAxis.ElementGap,
                        elementQuantity = transducerSetup.PrimaryAxis.ElementQuantity,
                        elementLength = transducerSetup.PrimaryAxis.ElementLength,
                        referencePoint = -Math.Abs(transducerSetup.PrimaryAxis.ReferencePoint),
                        casingLength = transducerSetup.PrimaryAxis.CasingLength
                    },
                    secondaryAxis = new Axis
                    {
                        elementGap = transducerSetup.SecondaryAxis.ElementGap,
                        elementQuantity = transducerSetup.SecondaryAxis.ElementQuantity,
                        elementLength = transducerSetup.SecondaryAxis.ElementLength,
                        referencePoint = invertSecondaryOffset
                            ? -Math.Abs(transducerSetup.SecondaryAxis.ReferencePoint)
                            : Math.Abs(transducerSetup.SecondaryAxis.ReferencePoint),
                        casingLength = transducerSetup.SecondaryAxis.CasingLength
                    }
                },
                wedgeAssociation = IsDefaultProbe(wedgeSetup)
                    ? null
                    : new WedgeAssociation
                    {
                        wedgeId = wedgeId,
                        mountingLocationId = mountingLocation,
                        orientation = MountingOrientation.Normal
                    },
                fluidColumn = !IsDefaultProbe(wedgeSetup) ? null : new FluidColumn()
                {
                    name = wedgeSetup.Serie,
                    longitudinalVelocity = wedgeSetup.Velocity,
                    wedgeAngle = wedgeSetup.Angle,
                    roofAngle = wedgeSetup.RoofAngle,
                    squintAngle = wedgeSetup.SquintAngle,
                    primaryOffset = wedgeSetup.Offset.Primary,
                    secondaryOffset = wedgeSetup.Offset.Secondary,
                    tertiaryOffset = wedgeSetup.Offset.Tertiary,
                    positioning = ConvertPositioning(probePositioning),
                    nominalHeight = wedgeSetup.Height
                }
            };
        }

        /// <summary>
        /// Convert probe positioning to domain positioning.
        /// </summary>
        /// <param name="probePositioning">The source.</param>
        /// <returns></returns>
        public static Position ConvertPositioning(ProbePositioningSetup probePositioning)
        {
            // Specimen and surface ids are fixed at 0. The scan offset maps to the u coordinate
            // and the index offset to the v coordinate.
            return new Position
            {
                specimenId = 0,
                surfaceId = 0,
                uCoordinateOffset = probePositioning.ScanOffset,
                vCoordinateOffset = probePositioning.IndexOffset,
                skewAngle = probePositioning.SkewAngle
            };
        }

        /// <summary>
        /// Check if the phased array wedge is the default one .
        /// </summary>
        /// <param name="wedgeSetup">The wedge to check.</param>
        /// <returns></returns>
        private static bool IsDefaultProbe(PhasedArrayWedgeSetup wedgeSetup)
        {
            // True only for a non-null wedge whose serie is exactly "Default" and whose model is
            // "Contact" or "Unknown", using the ordinal, case-sensitive comparison of string ==. A
            // null wedge gives false, so it produces no fluid column.
            return wedgeSetup != null && (wedgeSetup.Serie == "Default") && (wedgeSetup.Model == "Contact" || wedgeSetup.Model == "Unknown");
        }

        /// <summary>
        /// Check if the conventional wedge is the default one .
        /// </summary>
        /// <param name="wedgeSetup">The wedge to check.</param>
        /// <returns></returns>
        private static bool IsDefaultProbe(ConventionalWedgeSetup wedgeSetup)
        {
            // Same test as the phased-array overload, but this wedge type exposes ModelName
            // instead of Model.
            return wedgeSetup != null && (wedgeSetup.Serie == "Default") && (wedgeSetup.ModelName == "Contact" || wedgeSetup.ModelName == "Unknown");
        }

        /// <summary>
        /// Check if the phased array dual wedge is the default one .
        /// </summary>
        /// <param name="wedgeSetup">The wedge to check.</param>
        /// <returns></returns>
        private static bool IsDefaultProbe(PhasedArrayDualWedgeSetup wedgeSetup)
        {
            // Same test again, for the dual wedge type used by ConvertProbeDualPhasedArrayLinear.
            return wedgeSetup != null && (wedgeSetup.Serie == "Default") && (wedgeSetup.Model == "Contact" || wedgeSetup.Model == "Unknown");
        }

        /// <summary>
        /// Convert phased array elements.
        /// </summary>
        /// <param name="probeSetup">The source.</param>
        /// <param name="elementOffset">Indicate the offset for element pinId.</param>
        /// <param name="deviceIndex">Index of the device to know on which device to convert Element.</param>
        /// <returns></returns>
        public static List<Element> ConvertPhasedArrayElements(PhasedArrayTransducerSetup probeSetup,
            uint elementOffset, int deviceIndex)
        {
            // One element per setup entry, in the same order; an empty setup list gives an empty
            // element list.
            var elements = new List<Element>();
            // Indexes Elements directly, so Elements must not be null.
            for (var i = 0; i < probeSetup.Elements.Count; i++)
            {
                // Each element is converted on its own; they share only the offset and device
                // index.
                var elementSetup = probeSetup.Elements[i];
                // The same offset applies to every element, so pin ids keep the element numbering
                // shifted by a constant.
                elements.Add(ConvertPhasedArrayElement(elementSetup, elementOffset, deviceIndex));
            }

            // The list is new on every call and is not shared with the setup.
            return elements;
        }

        /// <summary>
        /// Convert Phased array element to domain.
        /// </summary>
        /// <param name="elementSetup">The source.</param>
        /// <param name="elementOffset">Indicate the offset for element pinId.</param>
        /// <param name="deviceIndex">Index of the device to know on which device to convert Element.</param>
        /// <returns></returns>
        public static Element ConvertPhasedArrayElement(PhasedArrayElementSetup elementSetup, uint elementOffset, int deviceIndex)
        {
            // The element id is the setup number, and the pin id is the offset plus that number.
            // Example: offset 64 and Number 3 give id 3 and pinId 67. The connector name is always
            // "PA", and the enabled flag and indices are copied unchanged.
            return new Element
            {
                id = (uint)elementSetup.Number,
                pinId = elementOffset + (uint)elementSetup.Number,
                acquisitionUnitId = (uint)deviceIndex,
                connectorName = "PA",
                primaryIndex = elementSetup.PrimaryIndex,
                secondaryIndex = elementSetup.SecondaryIndex,
                enabled = elementSetup.Enabled
            };
        }

        /// <summary>
        /// For each assembly, emits the pulser probe and then the receiver probe, and each one
        /// consumes one probe id. When isOnPaConnector is set, connector names become "PA" and pin
        /// ids come from PulserIndex and ReceiverIndex; otherwise pin ids are null.
        /// </summary>
        public static void AddConventionalProbesToList(
            List<ConventionalProbeAssemblySetup> conventionalConnectors, List<Probe> probes, ref uint idProbe, ref uint wedgeId,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            SingleElementConnectorSetup singleElementConnectorSetup, int deviceIndex, bool isOnPaConnector = false)
        {
            // Each assembly is matched to its physical setup by Identifier. That match decides
            // P1/R1 versus P2/R2 and can make the receiver count as present.
            foreach (var conventionalProbeAssemblySetup in conventionalConnectors)
            {
                // Get a " Physical connector" to retrieve Connector Id.
                var probeAssemblySetup =
                    DomainConverterUtils.FindProbeAssemblySetup(conventionalProbeAssemblySetup.Identifier,
                        singleElementConnectorSetup.ProbeAssembliesSetup);

                // An assembly without a pulser skips straight to the receiver, so it adds no
                // pulser dictionary entry and uses no probe id for one.
                if (conventionalProbeAssemblySetup.ProbePulser != null)
                {
                    // Convert Conventional Probe Mono Conventional Connector (he have a transmitter).
                    var connector = isOnPaConnector
                        ? "PA"
                        : probeAssemblySetup.ConnectorIdentifier == 1
                            ? "P1"
                            : "P2";

                    // Only a pulser with a wedge receives a wedge id; the other branch passes
                    // none, so that probe has no wedge association.
                    if (conventionalProbeAssemblySetup.ProbePulser.Wedge != null)
                    {
                        probes.Add(ConvertProbeConventional(conventionalProbeAssemblySetup.ProbePulser,
                            idProbe, isOnPaConnector
                                ? (uint?)conventionalProbeAssemblySetup.PulserIndex
                                : null, connector,
                            conventionalProbeAssemblySetup.PulserPositioningSetup, 0, deviceIndex, wedgeId));
                        // Each pulser wedge consumes one wedge id. A DualElement receiver relies
                        // on this being the latest id.
                        wedgeId++;
                    }
                    else
                    {
                        // No wedge id is passed, so the counter is unchanged and the next wedge
                        // keeps the current id.
                        probes.Add(ConvertProbeConventional(conventionalProbeAssemblySetup.ProbePulser,
                            idProbe, isOnPaConnector
                                ? (uint?)conventionalProbeAssemblySetup.PulserIndex
                                : null, connector,
                            conventionalProbeAssemblySetup.PulserPositioningSetup, 0, deviceIndex));
                    }

                    // Store idProbe link to conventional connector to reuse it later for Inspection Configuration.
                    storeAttachedConnectorIdProbeId.Add((deviceIndex, conventionalProbeAssemblySetup.Identifier, false),
                        idProbe);

                    // The id advances only after both the probe and its dictionary entry have used
                    // it. Dictionary.Add throws if the same (device, identifier, role) key is
                    // already present, so identifiers must be unique per device and role.
                    idProbe++;
                }

                // Convert Conventional Probe Mono Conventional Connector (he have a receiver).
                if (conventionalProbeAssemblySetup.ProbeReceiver != null && (conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType !=
                    ProbeConfigurationType.None || probeAssemblySetup.ProbeAssemblyHasReceiver))
                {
                    // Reached when a receiver exists and either its configuration type is not None
                    // or the physical assembly reports a receiver. Connector identifier 1 gives
                    // "R1"; any other value gives "R2".
                    var connector = isOnPaConnector
                        ? "PA"
                        : probeAssemblySetup.ConnectorIdentifier == 1
                            ? "R1"
                            : "R2";

                    // With a wedge, the receiver either shares the pulser's wedge (DualElement) or
                    // takes a fresh wedge id.
                    if (conventionalProbeAssemblySetup.ProbeReceiver.Wedge != null)
                    {
                        // Non-dual receivers use mounting location 0, the same as pulsers.
                        var mountingLocationId = 0;
                        if (conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType ==
                            ProbeConfigurationType.DualElement)
                        {
                            // Location 1 separates the receiver from the pulser, which is mounted
                            // at location 0 on the same wedge.
                            mountingLocationId = 1;
                            // A DualElement receiver shares the pulser's wedge: stepping back
                            // reuses the id just given to the pulser, and the increment below
                            // restores the counter. Example: pulser gets wedge 4, counter becomes
                            // 5; the receiver steps back to 4, is mounted at location 1, and the
                            // counter returns to 5. If the pulser had no wedge, this reaches back
                            // to an earlier wedge id, or wraps below zero when the counter is
                            // still 0.
                            wedgeId--;
                        }

                        // wedgeId here is either the stepped-back shared id or the next fresh id.
                        probes.Add(ConvertProbeConventional(conventionalProbeAssemblySetup.ProbeReceiver,
                            idProbe, isOnPaConnector
                                ? (uint?)conventionalProbeAssemblySetup.ReceiverIndex
                                : null, connector,
                            conventionalProbeAssemblySetup.ReceiverPositioningSetup, mountingLocationId,
                            deviceIndex, wedgeId));

                        // For a non-dual receiver this consumes a new wedge id; for a DualElement
                        // receiver it only undoes the step back.
                        wedgeId++;
                    }
                    else
                    {
                        // Without a wedge, a DualElement receiver still records mounting location
                        // 1, but no wedge association is made because no wedge id is passed.
                        var mountingLocationId = 0;
                        // Mirrors the wedge branch so the mounting location is the same whether or
                        // not a wedge exists.
                        if (conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType ==
                            ProbeConfigurationType.DualElement)
                        {
                            mountingLocationId = 1;
                        }

                        // The wedge id is omitted, so the counter is untouched and the probe has
                        // no wedge association.
                        probes.Add(ConvertProbeConventional(conventionalProbeAssemblySetup.ProbeReceiver,
                            idProbe, isOnPaConnector
                                ? (uint?)conventionalProbeAssemblySetup.ReceiverIndex
                                : null, connector,
                            conventionalProbeAssemblySetup.ReceiverPositioningSetup, mountingLocationId,
                            deviceIndex));
                    }

                    // Store idProbe link to conventional connector to reuse it later for Inspection Configuration.
                    storeAttachedConnectorIdProbeId.Add((deviceIndex, conventionalProbeAssemblySetup.Identifier, true),
                        idProbe);

                    // Same rule as for the pulser: the dictionary key with receiver flag true must
                    // be unique.
                    idProbe++;
                }
            }
        }

        /// <summary>
        /// For each phased-array connector, converts the conventional assemblies attached to it and
        /// then its phased-array assemblies, so both kinds share the running counters in that
        /// order.
        /// </summary>
        public static void AddPhasedArrayProbesToList(
            List<PhasedArrayConnectorSetup> phasedArrayConnectors, List<Probe> probes, ref uint idProbe, ref uint wedgeId,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            SingleElementConnectorSetup singleElementConnectorSetup, int deviceIndex)
        {
            // An empty connector list leaves the probes, counters and dictionary unchanged.
            for (var index = 0; index < phasedArrayConnectors.Count; index++)
            {
                // Both nested lists are read from the same connector, so their probes are numbered
                // together.
                var phasedArrayConnector = phasedArrayConnectors[index];

                // Probe can be conventional probe link to PA ProbeAssembly.
                var conventionalConnectors = phasedArrayConnector.ConventionalProbeAssemblySetups;

                // PA Probes.
                var phasedArrayProbeConnectors = phasedArrayConnector.PhasedArrayProbeAssemblySetups;

                // Passing true names these probes "PA" and takes their pin ids from the assembly's
                // pulser and receiver indices.
                AddConventionalProbesToList(conventionalConnectors, probes, ref idProbe, ref wedgeId,
                    storeAttachedConnectorIdProbeId, singleElementConnectorSetup, deviceIndex, true);

                // The list type selects the overload below that handles
                // PhasedArrayProbeAssemblySetup; this is not a recursive call.
                AddPhasedArrayProbesToList(phasedArrayProbeConnectors, probes, ref idProbe, ref wedgeId,
                    storeAttachedConnectorIdProbeId, singleElementConnectorSetup, deviceIndex);
            }
        }

        /// <summary>
        /// For each assembly, the pulser probe is built from the single wedge, the dual wedge, or
        /// no wedge, in that order of precedence. A receiver probe follows only when a dual wedge
        /// exists or the connector reports a receiver.
        /// </summary>
        public static void AddPhasedArrayProbesToList(
            List<PhasedArrayProbeAssemblySetup> phasedArrayConnectors, List<Probe> probes, ref uint idProbe, ref uint wedgeId,
            Dictionary<(int, uint, bool), uint> storeAttachedConnectorIdProbeId,
            SingleElementConnectorSetup singleElementConnectorSetup, int deviceIndex)
        {
            // Identifiers of these assemblies share the dictionary with the conventional
            // assemblies on the same device, so the two kinds must not collide on Identifier and
            // role.
            for (var index = 0; index < phasedArrayConnectors.Count; index++)
            {
                // The probe's Wedge and DualWedge fields decide which conversion path the pulser
                // takes.
                var phasedArrayConnector = phasedArrayConnectors[index];

                // Convert Probe
                if (phasedArrayConnector.Probe.Pulser != null)
                {
                    // Wedge is checked first, so an assembly with both wedges converts its pulser
                    // with the single wedge.
                    if (phasedArrayConnector.Probe.Wedge != null)
                    {
                        // Convert Phased array linear with wedge
                        probes.Add(ConvertProbePhasedArrayLinear(phasedArrayConnector.Probe.Pulser,
                            idProbe, phasedArrayConnector.PulserElementOffset,
                            phasedArrayConnector.PulserPositioningSetup, deviceIndex, wedgeId,
                            phasedArrayConnector.Probe.Wedge));
                        // The single wedge consumes one wedge id here, and a HasReceiver receiver
                        // takes its own id below.
                        wedgeId++;
                    }
                    else if (phasedArrayConnector.Probe.DualWedge != null)
                    {
                        // The pulser is mounted at location 0 and its secondary offset is not
                        // inverted.
                        probes.Add(ConvertProbeDualPhasedArrayLinear(phasedArrayConnector.Probe.Pulser,
                            idProbe, phasedArrayConnector.PulserElementOffset,
                            phasedArrayConnector.PulserPositioningSetup, phasedArrayConnector.Probe.DualWedge, wedgeId,
                            0, deviceIndex));
                        // After this step, wedgeId - 1 is the id of this dual wedge, which the
                        // receiver branch reuses.
                        wedgeId++;
                    }
                    else
                    {
                        // No wedge id or wedge setup is passed, so the probe has neither a wedge
                        // association nor a fluid column.
                        probes.Add(ConvertProbePhasedArrayLinear(phasedArrayConnector.Probe.Pulser,
                            idProbe, phasedArrayConnector.PulserElementOffset,
                            phasedArrayConnector.PulserPositioningSetup, deviceIndex));
                    }

                    // Store idProbe link to conventional connector to reuse it later for Inspection Configuration.
                    storeAttachedConnectorIdProbeId.Add((deviceIndex, phasedArrayConnector.Identifier, false), idProbe);

                    // Pulser ids are assigned before receiver ids, so a receiver's id is one above
                    // its pulser's id when both exist.
                    idProbe++;
                }

                // Convert Probe receiver.
                if (phasedArrayConnector.Probe.Receiver != null)
                {
                    // A dual-wedge receiver reuses the wedge id the pulser just consumed (wedgeId
                    // - 1) at mounting location 1, and does not advance the counter. Example: the
                    // pulser gets 7 and the counter becomes 8; the receiver is passed 7. It also
                    // takes the pulser's element offset and positioning.
                    if (phasedArrayConnector.Probe.DualWedge != null)
                    {
                        // We inverse the Secondary offset to invert the direction of ultrasound for the receiver.
                        probes.Add(ConvertProbeDualPhasedArrayLinear(phasedArrayConnector.Probe.Receiver,
                            idProbe, phasedArrayConnector.PulserElementOffset,
                            phasedArrayConnector.PulserPositioningSetup, phasedArrayConnector.Probe.DualWedge,
                            wedgeId - 1, 1, deviceIndex, true));

                        // Store idProbe link to conventional connector to reuse it later for Inspection Configuration.
                        storeAttachedConnectorIdProbeId.Add((deviceIndex, phasedArrayConnector.Identifier, true),
                            idProbe);

                        // Only the probe counter moves; the wedge counter stays where the pulser
                        // left it.
                        idProbe++;
                    }
                    else if (phasedArrayConnector.HasReceiver)
                    {
                        // A receiver without a dual wedge becomes its own probe. It uses the
                        // receiver's element offset and positioning, the same wedge setup, and a
                        // fresh wedge id.
                        probes.Add(ConvertProbePhasedArrayLinear(phasedArrayConnector.Probe.Receiver,
                            idProbe, phasedArrayConnector.ReceiverElementOffset,
                            phasedArrayConnector.ReceiverPositioningSetup, deviceIndex, wedgeId,
                            phasedArrayConnector.Probe.Wedge));
                        // This receiver uses one more wedge id, so a pulser and receiver with a
                        // single wedge consume two ids.
                        wedgeId++;

                        // Store idProbe link to conventional connector to reuse it later for Inspection Configuration.
                        storeAttachedConnectorIdProbeId.Add((deviceIndex, phasedArrayConnector.Identifier, true),
                            idProbe);

                        // A receiver present on the probe is skipped without any dictionary entry
                        // when there is no dual wedge and HasReceiver is false.
                        idProbe++;
                    }
                }
            }
        }
    }
}
