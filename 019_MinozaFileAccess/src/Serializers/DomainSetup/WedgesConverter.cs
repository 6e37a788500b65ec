/*
 * Turns the wedge part of a tool setup into a flat list of domain Wedge records. Device setups are
 * walked in order, and for each device three groups of probe assemblies go to helper methods: the
 * conventional technology's assemblies, then the conventional assemblies on the first phased array
 * connector, then that connector's phased array assemblies. All helpers share one id counter
 * passed by ref, so wedge ids run on across devices and technologies. Each Wedge carries
 * angle-beam geometry, its mounting locations and a Position built from the pulser or receiver
 * positioning setup. An empty result is returned as null rather than as an empty list.
 */
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.Domain.Setup.Wedge;
using AngleBeamWedge = Minoza.Domain.Setup.Wedge.AngleBeamWedge;
using ConventionalProbeAssemblySetup = Minoza.BusinessCore.Setup.Conventional.ConventionalProbeAssemblySetup;
using ConventionalWedgeSetup = Minoza.BusinessCore.Setup.Conventional.ConventionalWedgeSetup;
using PhasedArrayDualWedgeSetup = Minoza.BusinessCore.Setup.PhasedArray.PhasedArrayDualWedgeSetup;
using PhasedArrayProbeAssemblySetup = Minoza.BusinessCore.Setup.PhasedArray.PhasedArrayProbeAssemblySetup;
using PhasedArrayWedgeSetup = Minoza.BusinessCore.Setup.PhasedArray.PhasedArrayWedgeSetup;
using ProbeConfigurationType = Minoza.BusinessCore.Setup.Enums.ProbeConfigurationType;
using ProbePositioningSetup = Minoza.BusinessCore.Setup.ProbePositioningSetup;
using Tool = Minoza.Model.Tool;

namespace Minoza.FileAccess.Serializers.DomainSetup
{
    /// <summary>
    /// Class that converts setups used in this Plugin to setups used in the new Minoza axis.
    /// Only converts Wedges, not Probes.
    /// </summary>
    public static class WedgesConverter
    {
        /// <summary>
        /// Returns null, not an empty list, when no device yields a wedge, so callers must handle
        /// null.
        /// </summary>
        public static List<Wedge> ConvertWedges(Tool.Setup setup)
        {
            var listWedges = new List<Wedge>();
            // A single counter for the whole setup: with two devices, the first wedge of the
            // second device follows on from the last id used by the first device.
            uint idWedge = 0;
            // Business and Model device setups are read with the same index, so Model must have at
            // least as many entries as Business, in matching order.
            for (int deviceIndex = 0; deviceIndex < setup.Business.DeviceSetups.Count; ++deviceIndex)
            {
                var businessDeviceSetup = setup.Business.DeviceSetups[deviceIndex];
                var modelDeviceSetup = setup.Model.DeviceSetups[deviceIndex];
                var conventionalConnectors = businessDeviceSetup.ConventionalTechnology.ProbeAssemblies;
                var phasedArrayConnectors = businessDeviceSetup.PhasedArrayTechnology.Connectors[0].PhasedArrayProbeAssemblySetups;

                // This model-side connector setup is searched by assembly identifier in the helper
                // to read ProbeAssemblyHasReceiver.
                var singleElementConnectorSetup = DomainConverterUtils.GetSingleElementConnectorSetupFromConventionalTechnology(modelDeviceSetup);
                AddConventionalWedgesToList(conventionalConnectors, listWedges, ref idWedge, singleElementConnectorSetup);
                // Reassigned so that the phased array technology's conventional assemblies are
                // matched against their own connector setup, not the conventional one.
                singleElementConnectorSetup = DomainConverterUtils.GetSingleElementConnectorSetupFromPhasedArrayTechnology(modelDeviceSetup);
                AddConventionalWedgesToList(businessDeviceSetup.PhasedArrayTechnology.Connectors[0].ConventionalProbeAssemblySetups, listWedges, ref idWedge,
                    singleElementConnectorSetup);
                AddPhasedArrayWedgesToList(phasedArrayConnectors, listWedges, ref idWedge);
            }
            if (listWedges.Count > 0)
            {
                return listWedges;
            }
            return null;
        }

        /// <summary>
        /// Pulser wedges are added before receiver wedges within each assembly, and assemblies are
        /// handled in list order, which fixes the id order.
        /// </summary>
        private static void AddConventionalWedgesToList(IReadOnlyList<ConventionalProbeAssemblySetup> conventionalConnectors,
            ICollection<Wedge> wedgesList, ref uint idWedge, Model.Setup.SingleElementConnectorSetup singleElementConnectorSetup)
        {
            for (int connectorConventionalIndex = 0; connectorConventionalIndex < conventionalConnectors.Count; ++connectorConventionalIndex)
            {
                var conventionalProbeAssemblySetup = conventionalConnectors[connectorConventionalIndex];
                // The result is read without a null check in the receiver condition below, so each
                // conventional assembly needs a matching entry in the connector setup.
                var probeAssemblySetup = DomainConverterUtils.FindProbeAssemblySetup(conventionalProbeAssemblySetup.Identifier, singleElementConnectorSetup.ProbeAssembliesSetup);

                // A pulser wedge always gets the pulser positioning and consumes one id.
                if (conventionalProbeAssemblySetup.ProbePulser?.Wedge != null)
                {
                    wedgesList.Add(ConvertWedgeConventionalRound(conventionalProbeAssemblySetup.ProbePulser.Wedge, idWedge,
                        conventionalProbeAssemblySetup.PulserPositioningSetup, conventionalProbeAssemblySetup.ProbePulser.ProbeConfigurationType));
                    ++idWedge;
                }

                // A receiver wedge is emitted for configurations other than single- or
                // dual-element, or whenever the model flags a receiver. For example, a
                // dual-element receiver with a wedge and no model receiver flag adds nothing here;
                // the dual-element pulser already gets two mounting locations.
                if ((conventionalProbeAssemblySetup.ProbeReceiver?.Wedge != null &&
                     conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType != ProbeConfigurationType.SingleElement &&
                     conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType != ProbeConfigurationType.DualElement)
                    || probeAssemblySetup.ProbeAssemblyHasReceiver)
                {
                    // Pulser positioning is the default, so a receiver wedge added only by its
                    // configuration type shares the pulser's scan, index and skew values.
                    var positioningSetup = conventionalProbeAssemblySetup.PulserPositioningSetup;
                    if (probeAssemblySetup.ProbeAssemblyHasReceiver)
                    {
                        positioningSetup = conventionalProbeAssemblySetup.ReceiverPositioningSetup;
                    }
                    if (conventionalProbeAssemblySetup.ProbeReceiver?.Wedge != null)
                    {
                        wedgesList.Add(ConvertWedgeConventionalRound(conventionalProbeAssemblySetup.ProbeReceiver.Wedge, idWedge,
                            positioningSetup, conventionalProbeAssemblySetup.ProbeReceiver.ProbeConfigurationType));
                    }
                    // The id advances even when the model flags a receiver but the receiver has no
                    // wedge, leaving that id unused in the list.
                    ++idWedge;
                }
            }
        }

        /// <summary>
        /// Ids are consumed only for wedges actually added; skipped assemblies leave no gap.
        /// </summary>
        private static void AddPhasedArrayWedgesToList(IReadOnlyList<PhasedArrayProbeAssemblySetup> phasedArrayConnectors,
            ICollection<Wedge> wedgesList, ref uint idWedge)
        {
            for (int connectorPhasedArrayIndex = 0; connectorPhasedArrayIndex < phasedArrayConnectors.Count; ++connectorPhasedArrayIndex)
            {
                var phasedArrayProbeAssemblySetup = phasedArrayConnectors[connectorPhasedArrayIndex];

                if (phasedArrayProbeAssemblySetup.Probe?.Wedge != null)
                {
                    // A wedge whose Model is "Contact" is skipped entirely, with no record and no
                    // id consumed.
                    if (phasedArrayProbeAssemblySetup.Probe.Wedge.Model != "Contact")
                    {
                        wedgesList.Add(ConvertWedgePhasedArrayLinear(phasedArrayProbeAssemblySetup.Probe.Wedge, idWedge,
                            phasedArrayProbeAssemblySetup.PulserPositioningSetup));
                        ++idWedge;

                        // The receiver record reuses the same wedge data, differing only in the
                        // receiver positioning and the next id.
                        if (phasedArrayProbeAssemblySetup.HasReceiver)
                        {
                            wedgesList.Add(ConvertWedgePhasedArrayLinear(phasedArrayProbeAssemblySetup.Probe.Wedge, idWedge,
                                phasedArrayProbeAssemblySetup.ReceiverPositioningSetup));
                            ++idWedge;
                        }
                    }
                }
                else if (phasedArrayProbeAssemblySetup.Probe?.DualWedge != null)
                {
                    if (phasedArrayProbeAssemblySetup.Probe.DualWedge.Model != "Contact")
                    {
                        wedgesList.Add(ConvertWedgePhasedArrayDualLinear(phasedArrayProbeAssemblySetup.Probe.DualWedge, idWedge,
                            phasedArrayProbeAssemblySetup.PulserPositioningSetup));
                        ++idWedge;
                    }
                }
            }
        }

        /// <summary>
        /// The model name comes from ModelName, unlike the phased array paths, which read Model.
        /// </summary>
        private static Wedge ConvertWedgeConventionalRound(ConventionalWedgeSetup convenionalWedge, uint idWedge,
            ProbePositioningSetup probePositioning, ProbeConfigurationType probeConfigurationType)
        {
            return new Wedge
            {
                id = idWedge,
                model = convenionalWedge.ModelName,
                serie = convenionalWedge.Serie,
                angleBeamWedge = new AngleBeamWedge
                {
                    width = convenionalWedge.Width,
                    height = convenionalWedge.Height,
                    length = convenionalWedge.Length,
                    longitudinalVelocity = convenionalWedge.Velocity,
                    mountingLocations = ConvertMountingLocation(convenionalWedge, probeConfigurationType)
                },
                positioning = ConvertPositioning(probePositioning)
            };
        }

        /// <summary>
        /// DualElement gives two mounting locations with ids 0 and 1 and identical angle and
        /// offsets; any other configuration gives one location with id 0.
        /// </summary>
        private static List<MountingLocation> ConvertMountingLocation(ConventionalWedgeSetup convenionalWedge, ProbeConfigurationType probeConfigurationType)
        {
            if (probeConfigurationType == ProbeConfigurationType.DualElement)
            {
                return new List<MountingLocation>{
                    ConvertMountingLocation(convenionalWedge, 0u),
                    ConvertMountingLocation(convenionalWedge, 1)
                };
            }

            return new List<MountingLocation>{
                ConvertMountingLocation(convenionalWedge, 0u)
            };
        }

        /// <summary>
        /// Copies the wedge angle and the three offsets unchanged; only the id differs between the
        /// locations of one wedge.
        /// </summary>
        private static MountingLocation ConvertMountingLocation(ConventionalWedgeSetup convenionalWedge, uint id)
        {
            return new MountingLocation
            {
                id = id,
                wedgeAngle = convenionalWedge.WedgeAngle,
                primaryOffset = convenionalWedge.Offset.Primary,
                secondaryOffset = convenionalWedge.Offset.Secondary,
                tertiaryOffset = convenionalWedge.Offset.Tertiary
            };
        }

        /// <summary>
        /// Of the three conversions, only this one sets pocketDepth; the conventional and dual
        /// versions leave it unset.
        /// </summary>
        private static Wedge ConvertWedgePhasedArrayLinear(PhasedArrayWedgeSetup phasedArrayWedge, uint idWedge,
            ProbePositioningSetup probePositioning)
        {
            return new Wedge
            {
                id = idWedge,
                model = phasedArrayWedge.Model,
                serie = phasedArrayWedge.Serie,
                angleBeamWedge = new AngleBeamWedge
                {
                    width = phasedArrayWedge.Width,
                    height = phasedArrayWedge.Height,
                    length = phasedArrayWedge.Length,
                    longitudinalVelocity = phasedArrayWedge.Velocity,
                    pocketDepth = phasedArrayWedge.PocketDepth,
                    mountingLocations = new List<MountingLocation>
                    {
                        new MountingLocation
                        {
                            // A linear phased array wedge always has exactly one mounting
                            // location, id 0, even when a receiver record is built from it.
                            id = 0,
                            wedgeAngle = phasedArrayWedge.Angle,
                            primaryOffset = phasedArrayWedge.Offset.Primary,
                            secondaryOffset = phasedArrayWedge.Offset.Secondary,
                            tertiaryOffset = phasedArrayWedge.Offset.Tertiary,
                        }
                    }
                },
                positioning = ConvertPositioning(probePositioning)
            };
        }

        private static Wedge ConvertWedgePhasedArrayDualLinear(PhasedArrayDualWedgeSetup phasedArrayWedgeDual, uint idWedge,
            ProbePositioningSetup probePositioning)
        {
            // The two elements are mirrored about half the width. For example, Width 40 and
            // Offset.Secondary 5 give 15, so location 0 gets secondary offset -15 and location 1
            // gets +15.
            var secondaryOffsetValue = phasedArrayWedgeDual.Width / 2 - phasedArrayWedgeDual.Offset.Secondary;
            return new Wedge
            {
                id = idWedge,
                model = phasedArrayWedgeDual.Model,
                serie = phasedArrayWedgeDual.Serie,
                angleBeamWedge = new AngleBeamWedge
                {
                    width = phasedArrayWedgeDual.Width,
                    height = phasedArrayWedgeDual.Height,
                    length = phasedArrayWedgeDual.Length,
                    longitudinalVelocity = phasedArrayWedgeDual.Velocity,
                    mountingLocations = new List<MountingLocation>
                    {
                        new MountingLocation
                        {
                            // The first location takes the negated squint and roof angles and the
                            // second keeps their signs, matching the mirrored secondary offsets.
                            id = 0,
                            wedgeAngle = phasedArrayWedgeDual.Angle,
                            primaryOffset = phasedArrayWedgeDual.Offset.Primary,
                            secondaryOffset = -secondaryOffsetValue,
                            tertiaryOffset = phasedArrayWedgeDual.Offset.Tertiary,
                            squintAngle = -phasedArrayWedgeDual.SquintAngle,
                            roofAngle = -phasedArrayWedgeDual.RoofAngle
                        },
                        new MountingLocation
                        {
                            id = 1,
                            wedgeAngle = phasedArrayWedgeDual.Angle,
                            primaryOffset = phasedArrayWedgeDual.Offset.Primary,
                            secondaryOffset = secondaryOffsetValue,
                            tertiaryOffset = phasedArrayWedgeDual.Offset.Tertiary,
                            squintAngle = phasedArrayWedgeDual.SquintAngle,
                            roofAngle = phasedArrayWedgeDual.RoofAngle
                        }
                    }
                },
                positioning = ConvertPositioning(probePositioning)
            };
        }

        /// <summary>
        /// Specimen and surface ids are fixed at 0; the scan offset maps to the u coordinate and
        /// the index offset to the v coordinate, with the skew angle copied as is.
        /// </summary>
        private static Position ConvertPositioning(ProbePositioningSetup probePositioning)
        {
            return new Position
            {
                specimenId = 0,
                surfaceId = 0,
                uCoordinateOffset = probePositioning.ScanOffset,
                vCoordinateOffset = probePositioning.IndexOffset,
                skewAngle = probePositioning.SkewAngle
            };
        }
    }
}
