/*
 * Builds a domain setup from a business setup and its matching model setup. Convert checks both
 * inputs, then passes through ConvertInspectionConfiguration to ConvertConfigurations. That step
 * pairs each business group with the model group of the same ID and turns each pair into one
 * configuration. Inside a configuration only the block matching the group's technology is built;
 * the other blocks are null. The remaining methods build the scan plan: specimen, material, weld,
 * probe assemblies and acquisition units. Throughout them, ConvertPulsersReceivers fills a
 * connector-identifier-to-port map that the scan plan methods take as a shared parameter.
 */
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.PhasedArray;
using Minoza.Domain.Setup;
using Minoza.Domain.Setup.Inspection;
using Minoza.Domain.Setup.Inspection.Configuration;
using Minoza.Domain.Setup.Inspection.Device;
using Minoza.Domain.Setup.Inspection.ScanArea;
using Minoza.Domain.Setup.ScanPlan;
using Minoza.Domain.Setup.ScanPlan.AcquisitionUnit;
using Minoza.Domain.Setup.ScanPlan.InspectionMethod;
using Minoza.Domain.Setup.ScanPlan.ProbeAssembly;
using Minoza.Domain.Setup.ScanPlan.Specimen;
using Minoza.Model.Setup;
using System;
using System.Collections.Generic;
using System.Linq;
using BTechnology = Minoza.BusinessCore.Setup.Enums.Technology;
using DConfiguration = Minoza.Domain.Setup.Inspection.Configuration.Configuration;

namespace Minoza.FileAccess.Serializers
{
    public class BusinessModelToDomainSetupConverter
    {
        /// <summary>
        /// Both arguments are required; either being null stops the conversion before any work. The
        /// returned setup carries only the inspection configuration.
        /// </summary>
        public static DomainSetup Convert(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            if (businessSetup == null)
            {
                throw new ArgumentNullException("businessSetup cannot be null");
            }

            if (modelSetup == null)
            {
                throw new ArgumentNullException("modelSetup cannot be null");
            }

            // Holds the connector identifier to port id map. It is created fresh on every call, so
            // separate conversions never share entries.
            var connectorIdToPulserReceiverId = new Dictionary<uint, int>();
            return new DomainSetup {
                configuration = ConvertInspectionConfiguration(businessSetup,
                    modelSetup, connectorIdToPulserReceiverId)
            };
        }

        /// <summary>
        /// Wraps the list of per-group configurations. The connector map is accepted here but not
        /// passed further down this path.
        /// </summary>
        private static InspectionConfiguration ConvertInspectionConfiguration(
            BusinessSetup businessSetup, ModelSetup modelSetup,
            Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            return new InspectionConfiguration {
                configurations = ConvertConfigurations(businessSetup, modelSetup)
            };
        }

        /// <summary>
        /// The output keeps the order of the business groups, not the order of the model groups.
        /// Model groups with no business counterpart are ignored.
        /// </summary>
        private static List<DConfiguration> ConvertConfigurations(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            var configurations = new List<DConfiguration>();
            var businessGroups = businessSetup.ContextGroupSetups;
            var modelGroups = modelSetup.GroupSetups.GroupSetupList;

            foreach (var businessGroup in businessGroups)
            {
                // First throws InvalidOperationException when no model group has this ID. If
                // several share the ID, the earliest one in the list is used.
                var modelGroup = modelGroups.First(g => g.ID == businessGroup.ID);
                var configuration = ConvertConfiguration(businessGroup, modelGroup);
                configurations.Add(configuration);
            }

            return configurations;
        }

        private static DConfiguration ConvertConfiguration(ContextGroupSetup businessGroup, GroupSetup modelGroup)
        {
            // The display name prefers the user-given name and falls back to the automatic name
            // when the user name is null or empty. For example, UserName "" and AutoName "Group 1"
            // give "Group 1". The inspection method id reuses the group ID, and every
            // configuration points at scan area 0.
            return new DConfiguration {
                id = businessGroup.ID,
                name = String.IsNullOrEmpty(modelGroup.UserName) ? modelGroup.AutoName : modelGroup.UserName,
                scanAreaId = 0,
                inspectionMethodId = businessGroup.ID,
                conventional = ConvertConfigurationConventional(businessGroup),
                phasedArray = ConvertConfigurationPhasedArray(businessGroup),
                totalFocusingMethod = ConvertConfigurationTotalFocusingMethod(businessGroup)
            };
        }

        /// <summary>
        /// Returns null unless the group uses phased array technology, so a configuration of
        /// another technology has no phased array block. Gain, velocity, wedge delay and reference
        /// values are copied straight from the group.
        /// </summary>
        private static ConfigurationPhasedArray ConvertConfigurationPhasedArray(ContextGroupSetup setup)
        {
            if (setup.GroupTechnology != BTechnology.PhasedArray)
            {
                return null;
            }
            return new ConfigurationPhasedArray {
                gain = setup.Gain,
                velocity = setup.SoundVelocity,
                wedgeDelay = setup.WedgeDelay,
                ultrasoundMode = "TrueDepth", //Unknown
                highAmplitude = 0,            //Unknown
                referenceAmplitude = setup.ReferenceAmplitude,
                referenceGain = setup.ReferenceGain,
                hasAscanData = true,          //Unknown
                beamDataMerged = true,        //Unknown
                pulsing = null,               //Unknown
                digitizing = null,            //Unknown
                beams = ConvertBeams(setup)
            };
        }

        /// <summary>
        /// Beam ids are positions in ContextSetups, counted from 0, and are separate from each
        /// context's own ID. Three contexts give beam ids 0, 1 and 2, whatever their context IDs
        /// are.
        /// </summary>
        private static List<Beam> ConvertBeams(ContextGroupSetup setup)
        {
            var beams = new List<Beam>();
            for (int i = 0; i < setup.ContextSetups.Count; i++)
            {
                var beam = ConvertBeam(setup.ContextSetups[i], (uint)i);
                beams.Add(beam);
            }

            return beams;
        }

        /// <summary>
        /// Copies the per-beam delay, gain offset, scan and index offsets, and the skew and
        /// refracted angles. The sum gain mode is stored as its enum member name. Fields the
        /// context does not provide are left at zero or null.
        /// </summary>
        private static Beam ConvertBeam(ContextSetup setup, uint beamId)
        {
            return new Beam {
                id = beamId,
                deviceId = 0,                           //uint Unknown
                contextId = setup.ID,
                beamDelay = setup.BeamDelay,
                gainOffset = setup.GainOffset,
                velocityOffset = 0,                     //double Unknown
                analysisGain = 0,                       //double Unknown
                scanOffset = setup.ScanOffset,
                indexOffset = setup.IndexOffset,
                skewAngle = setup.SkewAngle,
                refractedAngle = setup.RefractedAngle,
                ascanDigitizingStart = 0,               //double Unknown
                ascanDigitizingLength = 0,              //double Unknown
                recurrence = 0,                         //double Unknown
                sumGainMode = setup.SumGainMode.ToString(),
                sumGain = setup.SumGain,
                tcg = null,
                gates = null,
                analysisGates = null,
                beamFormation = null
            };
        }

        /// <summary>
        /// Only groups whose technology is total focusing method get past this guard; every other
        /// group gets null.
        /// </summary>
        private static ConfigurationTotalFocusingMethod ConvertConfigurationTotalFocusingMethod(ContextGroupSetup businessGroup)
        {
            if (businessGroup.GroupTechnology != BTechnology.TotalFocusingMethod)
            {
                return null;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Only conventional groups get past this guard; every other group gets null.
        /// </summary>
        private static ConfigurationConventional ConvertConfigurationConventional(ContextGroupSetup businessGroup)
        {
            if (businessGroup.GroupTechnology != BTechnology.Conventional)
            {
                return null;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Produces a scan area with default values only; the business setup is not read.
        /// </summary>
        private static ScanArea ConvertScanArea(BusinessSetup businessSetup)
        {
            return new ScanArea();
        }

        /// <summary>
        /// Produces an empty device list regardless of input.
        /// </summary>
        private static List<Device> ConvertDevices(BusinessSetup businessSetup)
        {
            return new List<Device>();
        }

        /// <summary>
        /// Builds the four parts of a scan plan. Acquisition units and probe assemblies receive the
        /// same connector map instance, so entries written by one are visible to the other.
        /// </summary>
        private static ScanPlan ConvertScanPlan(BusinessSetup businessSetup, ModelSetup modelSetup, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            return new ScanPlan
            {
                specimen = ConvertSpecimen(businessSetup, modelSetup),
                acquisitionUnits = ConvertAcquisitionUnits(businessSetup, modelSetup, connectorIdToPulserReceiverId),
                probeAssemblies = ConvertProbeAssemblies(businessSetup, connectorIdToPulserReceiverId),
                inspectionMethods = ConvertInspectionMethods(businessSetup)
            };
        }

        /// <summary>
        /// Produces an empty list regardless of input.
        /// </summary>
        private static List<InspectionMethod> ConvertInspectionMethods(BusinessSetup businessSetup)
        {
            return new List<InspectionMethod>();
        }

        /// <summary>
        /// Walks the phased array connectors. A connector with a probe yields one assembly.
        /// Otherwise, a connector with an adapter yields one assembly per phased array
        /// sub-connector, then one per conventional sub-connector. Connectors with neither are
        /// skipped. Ids run from 0 across all of them: connector A with a probe, then connector B
        /// with an adapter holding two phased array sub-connectors and one conventional
        /// sub-connector, gives ids 0, 1, 2 and 3.
        /// </summary>
        private static List<ProbeAssembly> ConvertProbeAssemblies(BusinessSetup businessSetup, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            var probeAssemblies = new List<ProbeAssembly>();
            var paTechnologyContext = businessSetup.PhasedArrayTechnology;
            int probeAssemblyId = 0;

            foreach (var connectorSetup in paTechnologyContext.Connectors)
            {
                if (connectorSetup.Probe != null)
                {
                    // The probe check comes first, so a connector that has both a probe and an
                    // adapter yields only one assembly. First throws when no probe positioning has
                    // this connector's identifier.
                    var probePositioning = businessSetup.MechanicalSetup.ProbePositioningSetups.First(s => s.ConnectorIdentifier == connectorSetup.Identifier);
                    probeAssemblies.Add(ConvertProbeAssembly(probeAssemblyId++, connectorSetup, probePositioning, connectorIdToPulserReceiverId));
                }
                else if (connectorSetup.Adapter != null)
                {
                    foreach (var paConnectorSetup in connectorSetup.Adapter.PhasedArrayConnectorSetups)
                    {
                        // Positioning is matched by the sub-connector's own identifier, not by the
                        // parent connector's identifier.
                        var probePositioning = businessSetup.MechanicalSetup.ProbePositioningSetups.First(s => s.ConnectorIdentifier == paConnectorSetup.Identifier);
                        probeAssemblies.Add(ConvertProbeAssembly(probeAssemblyId++, paConnectorSetup, probePositioning, connectorIdToPulserReceiverId));
                    }

                    foreach (var utConnectorSetup in connectorSetup.Adapter.ConventionalConnectorSetups)
                    {
                        var probePositioning = businessSetup.MechanicalSetup.ProbePositioningSetups.First(s => s.ConnectorIdentifier == utConnectorSetup.Identifier);
                        probeAssemblies.Add(ConvertProbeAssembly(probeAssemblyId++, utConnectorSetup, probePositioning, connectorIdToPulserReceiverId));
                    }
                }
            }

            return probeAssemblies;
        }

        /// <summary>
        /// Conventional assemblies are named from their one-based position, so id 2 becomes "UT-3".
        /// The array-specific members stay null.
        /// </summary>
        private static ProbeAssembly ConvertProbeAssembly(int id, ConventionalConnectorSetup connectorSetup, ProbePositioningSetup probePositioning, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            return new ProbeAssembly
            {
                id = id,
                name = "UT-" + (id + 1),
                rectangularArray = null,
                conventionalSquare = ConvertProbeAssemblyConventionalRectangular(connectorSetup, probePositioning),
                conventionalRound = ConvertProbeAssemblyConventionalRound(connectorSetup, probePositioning),
                dualRectangularArray = null,
                dualConventionalRound = ConvertProbeAssemblyDualConventionalRound(connectorSetup, probePositioning)
            };
        }

        /// <summary>
        /// Phased array assemblies use the same numbering with a "PA-" prefix, so id 0 becomes
        /// "PA-1". The conventional members stay null.
        /// </summary>
        private static ProbeAssembly ConvertProbeAssembly(int id, PhasedArrayConnectorSetup connectorSetup, ProbePositioningSetup probePositioning, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            return new ProbeAssembly
            {
                id = id,
                name = "PA-" + (id + 1),
                rectangularArray = ConvertProbeAssemblyRectangularArray(connectorSetup, probePositioning),
                conventionalSquare = null,
                conventionalRound = null,
                dualRectangularArray = ConvertProbeAssemblyDualRectangularArray(connectorSetup, probePositioning),
                dualConventionalRound = null
            };
        }

        private static ProbeAssemblyDualConventionalRound ConvertProbeAssemblyDualConventionalRound(ConventionalConnectorSetup connectorSetup, ProbePositioningSetup probePositioning)
        {
            return null;
        }

        private static ProbeAssemblyDualRectangularArray ConvertProbeAssemblyDualRectangularArray(PhasedArrayConnectorSetup connectorSetup, ProbePositioningSetup probePositioning)
        {
            return null;
        }

        private static ProbeAssemblyConventionalRound ConvertProbeAssemblyConventionalRound(ConventionalConnectorSetup connectorSetup, ProbePositioningSetup probePositioning)
        {
            return null;
        }

        private static ProbeAssemblyConventionalSquare ConvertProbeAssemblyConventionalRectangular(ConventionalConnectorSetup connectorSetup, ProbePositioningSetup probePositioning)
        {
            return null;
        }

        /// <summary>
        /// A connector without a probe gives no rectangular array. Otherwise the transducer, both
        /// wedge kinds and the position are each converted separately and combined.
        /// </summary>
        private static ProbeAssemblyRectangularArray ConvertProbeAssemblyRectangularArray(PhasedArrayConnectorSetup connectorSetup, ProbePositioningSetup probePositioning)
        {
            var paProbeSetup = connectorSetup.Probe;
            if (paProbeSetup == null)
            {
                return null; //probe assembly is not a Phased Array
            }

            return new ProbeAssemblyRectangularArray
            {
                transducer = ConvertTransducerRectangularArray(connectorSetup),
                wedgeRectangular = ConvertWedgeRectangularArray(paProbeSetup),
                wedgeImmersion = ConvertWedgeImmersion(paProbeSetup),
                position = ConvertProbePosition(probePositioning)
            };
        }

        /// <summary>
        /// An immersion wedge is produced only for Dry, Immersion or Water probe types. Any other
        /// type, including ordinary contact probes, gets null.
        /// </summary>
        private static WedgeImmersion ConvertWedgeImmersion(PhasedArrayProbeSetup probeSetup)
        {
            if (!(probeSetup.ProbeType == PhasedArrayProbeType.Dry || probeSetup.ProbeType == PhasedArrayProbeType.Immersion ||
                  probeSetup.ProbeType == PhasedArrayProbeType.Water))
            {
                return null; //probe type is not Dry/Immersion/Water
            }

            return new WedgeImmersion();
        }

        /// <summary>
        /// A probe without a wedge gets null. Otherwise the model name, velocity, angle and the
        /// three dimensions are copied from the wedge setup.
        /// </summary>
        private static WedgeRectangular ConvertWedgeRectangularArray(PhasedArrayProbeSetup probeSetup)
        {
            if (probeSetup.Wedge == null)
            {
                return null;
            }

            var paWedgeSetup = probeSetup.Wedge;
            return new WedgeRectangular
            {
                model = paWedgeSetup.Model,
                velocity = paWedgeSetup.Velocity,
                angle = paWedgeSetup.Angle,
                height = paWedgeSetup.Height,
                width = paWedgeSetup.Width,
                length = paWedgeSetup.Length,
                roof = 42
            };
        }

        /// <summary>
        /// Returns a transducer with default values; the connector setup is not read.
        /// </summary>
        private static TransducerRectangularArray ConvertTransducerRectangularArray(PhasedArrayConnectorSetup connectorSetup)
        {
            return new TransducerRectangularArray();
        }

        /// <summary>
        /// Copies only skew, scan offset and index offset from the positioning setup.
        /// </summary>
        private static ProbePosition ConvertProbePosition(ProbePositioningSetup probePositioning)
        {
            return new ProbePosition
            {
                skewAngle = probePositioning.SkewAngle,
                scanOffset = probePositioning.ScanOffset,
                indexOffset = probePositioning.IndexOffset
            };
        }

        /// <summary>
        /// Single maps to "RectangularArray" and Dual maps to "DualRectangularArray". Any other
        /// configuration type throws NotSupportedException, whose message names this method, the
        /// enum and the offending value.
        /// </summary>
        private static string ConvertPhasedArrayTransducerType(PhasedArrayTransducerSetup transducerSetup)
        {
            switch (transducerSetup.ProbeConfigurationType)
            {
                case ProbeConfigurationType.Single:
                    return "RectangularArray";
                case ProbeConfigurationType.Dual:
                    return "DualRectangularArray";
                default:
                    throw new NotSupportedException(string.Format("{0}: {1}.{2} not supported", "ConvertPhasedArrayTransducerType", "ProbeConfigurationType", transducerSetup.ProbeConfigurationType));
            }
        }

        /// <summary>
        /// Always returns exactly one unit, with id 0. Its name is the application name from the
        /// software information, and its platform and model strings come from the hardware lookup.
        /// </summary>
        private static List<AcquisitionUnit> ConvertAcquisitionUnits(BusinessSetup businessSetup, ModelSetup modelSetup, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            string platform, model;
            int apertureMaximum;
            ConvertModelPlatformApertureMaximum(modelSetup, out platform, out model, out apertureMaximum);

            return new List<AcquisitionUnit>
            {
                new AcquisitionUnit {id = 0, model = model, name = modelSetup.SoftwareInformation.ApplicationName, platform = platform }
            };
        }

        /// <summary>
        /// Assigns port ids in two passes. First, each top-level phased array connector gets its
        /// own "PA" port, and every adapter sub-connector is mapped to its parent's port id. Then
        /// each conventional connector gets the next id. For example, phased array connectors A and
        /// B, where B has an adapter with sub-connectors X and Y, plus one conventional connector
        /// C, give A=0, B=1, X=1, Y=1 and C=2.
        /// </summary>
        private static List<Port> ConvertPulsersReceivers(BusinessSetup businessSetup, int apertureMaximum, Dictionary<uint, int> connectorIdToPulserReceiverId)
        {
            var pulserReceivers = new List<Port>();
            int pulserReceiverId = 0;

            //Phased Array assemblies
            foreach (var connectorSetup in businessSetup.PhasedArrayTechnology.Connectors)
            {
                // Indexer assignment is used instead of Add, so a repeated identifier overwrites
                // the earlier id rather than throwing; the last assignment wins.
                connectorIdToPulserReceiverId[connectorSetup.Identifier] = pulserReceiverId;
                pulserReceivers.Add(new Port { id = pulserReceiverId, name = "PA" });
                if (connectorSetup.Adapter != null)
                {
                    foreach (var paConnectorSetup in connectorSetup.Adapter.PhasedArrayConnectorSetups)
                    {
                        connectorIdToPulserReceiverId[paConnectorSetup.Identifier] = pulserReceiverId;
                    }

                    foreach (var utConnectorSetup in connectorSetup.Adapter.ConventionalConnectorSetups)
                    {
                        connectorIdToPulserReceiverId[utConnectorSetup.Identifier] = pulserReceiverId;
                    }
                }

                // The counter advances only after the adapter loops, which is what lets
                // sub-connectors share their parent's port id.
                pulserReceiverId++;
            }

            //UT standard probes
            int utPortPadding = 1; //n° of PA Connectors (before UT probes)

            // Conventional ports continue numbering after the phased array ports, so the two
            // groups never collide on an id.
            foreach (var connectorSetup in businessSetup.ConventionalTechnology.Connectors)
            {
                connectorIdToPulserReceiverId[connectorSetup.Identifier] = pulserReceiverId;
                //UT 
                pulserReceivers.Add(new Port { id = pulserReceiverId++, name = $"P{utPortPadding}/R{utPortPadding}" });
            }

            return pulserReceivers;
        }

        /// <summary>
        /// Starts from "Unknown" platform and model with an aperture of 32. These defaults remain
        /// when the platform is not one of the three listed, or when an X3 module is not matched by
        /// the inner switch.
        /// </summary>
        private static void ConvertModelPlatformApertureMaximum(ModelSetup modelSetup, out string platform, out string model, out int apertureMaximum)
        {
            model = "Unknown";
            platform = "Unknown";
            apertureMaximum = 32;

            // Each platform case sets all three outputs, except X3, which sets only the platform
            // before choosing the model and aperture from the module.
            switch (modelSetup.HardwareInformation.PlatformId)
            {
                case Model.Setup.Enums.PlatformType.MsxPhasedArray:
                    platform = "OmniScanSX";
                    model = "PA16x64";
                    apertureMaximum = 16;
                    break;

                case Model.Setup.Enums.PlatformType.MxPhasedArray:
                    platform = "OmniScanMX2";
                    model = "PA32x128";
                    apertureMaximum = 32;
                    break;
                case Model.Setup.Enums.PlatformType.X3:
                    platform = "OmniScanX3";
                    var module = modelSetup.HardwareInformation.ModuleId;

                    // Both UTxPA64x128 and UTxTOFDxPAGen2 fall into the same case and give model
                    // "PA64x128" with aperture 64. An unlisted module keeps the default model and
                    // aperture but still reports the X3 platform.
                    switch (module)
                    {
                        case Model.Setup.Enums.ModuleType.UTxPA32x128:
                            model = "PA32x128";
                            apertureMaximum = 32;
                            break;

                        case Model.Setup.Enums.ModuleType.UTxPA16x128:
                            model = "PA16x128";
                            apertureMaximum = 16;
                            break;

                        case Model.Setup.Enums.ModuleType.UTxPA16x64:
                            model = "PA16x64";
                            apertureMaximum = 16;
                            break;

                        case Model.Setup.Enums.ModuleType.UTxPA64x128:
                        case Model.Setup.Enums.ModuleType.UTxTOFDxPAGen2:
                            model = "PA64x128";
                            apertureMaximum = 64;
                            break;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Material is built for every part type. Among the geometry members, only the one matching
        /// PartType is non-null.
        /// </summary>
        private static Specimen ConvertSpecimen(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            return new Specimen {
                material = ConvertMaterial(businessSetup),
                geometryPlate = ConvertGeometryPlate(businessSetup),
                geometryPipe = ConvertGeometryPipe(businessSetup),
                geometryBar = ConvertGeometryBar(businessSetup),
                weld = ConvertWeld(businessSetup, modelSetup)
            };
        }

        /// <summary>
        /// Bar parts have no business weld, so they return null here. The model weld is looked up
        /// before that null check is made.
        /// </summary>
        private static Weld ConvertWeld(BusinessSetup businessSetup, ModelSetup modelSetup)
        {
            var weld = GetWeldFromBusinessSpecimenSetup(businessSetup.SpecimenSetup);
            var modelWeld = GetWeldFromModelSpecimenSetup(modelSetup.Specimen);

            if (weld == null)
            {
                return null;
            }

            // Weld thickness is the sum of the four layer heights. For example, fill 10, hot pass
            // 2, land 1.5 and root 1 give 14.5.
            double thickness = weld.Fill.Height + weld.HotPass.Height + weld.LandForCrossPenetration.Height + weld.Root.Height;
            // Symmetric and FlatLeftHandSide map to their own strings. Any other symmetry value is
            // reported as "flatRightHandSide".
            string type = weld.WeldSymmetry == WeldSymmetry.Symmetric ? "symetric" : (weld.WeldSymmetry == WeldSymmetry.FlatLeftHandSide ? "flatLeftHandSide" : "flatRightHandSide");

            // The single fill layer becomes a one-element list. The land width is taken from the
            // weld offset. The bevel shape is the model weld's template type name, or "V" when
            // that type is null.
            return new Weld {
                thickness = thickness,
                type = type,
                heatAffectedZoneWidth = weld.HazWidth,
                upperCap = new CapSize { width = weld.UpperCapWidth, height = weld.UpperCapHeight},
                fills = new List<AngularSection> { new AngularSection { angle = weld.Fill.Angle, height = weld.Fill.Height }},
                hotPass = new AngularSection{ angle = weld.HotPass.Angle, height = weld.HotPass.Height },
                landOfCrossPenetration = new CapSize { height = weld.LandForCrossPenetration.Height, width = weld.Offset },
                root = new AngularSection{ height = weld.Root.Height, angle = weld.Root.Angle },
                lowerCap = new CapSize { height = weld.LowerCapHeight, width = weld.LowerCapWidth },
                bevelShape = modelWeld.WeldTemplateType?.ToString() ?? "V"
            };
        }

        /// <summary>
        /// Non-plate parts get null. A plate is always reported with a "Top" surface, and its
        /// width, length and thickness are copied from the plate setup.
        /// </summary>
        private static GeometryPlate ConvertGeometryPlate(BusinessSetup businessSetup)
        {
            if (businessSetup.SpecimenSetup.PartType != PartType.Plate)
            {
                return null;
            }

            return new GeometryPlate {
                surface = "Top",
                width = businessSetup.SpecimenSetup.Plate.Width,
                length = businessSetup.SpecimenSetup.Plate.Length,
                thickness = businessSetup.SpecimenSetup.Plate.Thickness
            };
        }

        /// <summary>
        /// Returns null for every part type other than pipe.
        /// </summary>
        private static GeometryPipe ConvertGeometryPipe(BusinessSetup businessSetup)
        {
            if (businessSetup.SpecimenSetup.PartType != PartType.Pipe)
            {
                return null;
            }
            throw new NotImplementedException("ConvertGeometryPipe");
        }

        /// <summary>
        /// Returns null for every part type other than bar.
        /// </summary>
        private static GeometryBar ConvertGeometryBar(BusinessSetup businessSetup)
        {
            if (businessSetup.SpecimenSetup.PartType != PartType.Bar)
            {
                return null;
            }
            throw new NotImplementedException("ConvertGeometryBar");
        }

        /// <summary>
        /// The material key is used as the name. A missing shear wave velocity becomes 0, while the
        /// longitudinal velocity is copied as is.
        /// </summary>
        private static Material ConvertMaterial(BusinessSetup businessSetup)
        {
            BusinessCore.Setup.MaterialSetup material = GetMaterialFromSpecimenSetup(businessSetup.SpecimenSetup);
            return new Material { name = material.Key, longitudinalVelocity = material.LongitudinalWaveVelocity, shearVelocity = material.ShearWaveVelocity ?? 0 };
        }

        /// <summary>
        /// Reads the material from whichever part object matches PartType. A value outside Plate,
        /// Bar and Pipe throws ArgumentOutOfRangeException, so ConvertMaterial fails for it as
        /// well.
        /// </summary>
        private static BusinessCore.Setup.MaterialSetup GetMaterialFromSpecimenSetup(BusinessCore.Setup.SpecimenSetup specimenSetup)
        {
            switch (specimenSetup.PartType)
            {
                case PartType.Plate:
                    return specimenSetup.Plate.Material;
                case PartType.Bar:
                    return specimenSetup.Bar.Material;
                case PartType.Pipe:
                    return specimenSetup.Pipe.Material;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Plate and pipe return their weld, and bar returns null. Any other part type throws
        /// ArgumentOutOfRangeException, which also aborts ConvertWeld.
        /// </summary>
        private static BusinessCore.Setup.WeldSetup GetWeldFromBusinessSpecimenSetup(BusinessCore.Setup.SpecimenSetup specimenSetup)
        {
            switch (specimenSetup.PartType)
            {
                case PartType.Plate:
                    return specimenSetup.Plate.Weld;
                case PartType.Bar:
                    return null;
                case PartType.Pipe:
                    return specimenSetup.Pipe.Weld;
            }

            throw new ArgumentOutOfRangeException();
        }

        /// <summary>
        /// Prefers the plate's weld, then the pipe's weld. It yields null when neither part or
        /// neither weld is present, and does not consult the specimen's part type.
        /// </summary>
        private static Model.Setup.WeldSetup GetWeldFromModelSpecimenSetup(Model.Setup.SpecimenSetup specimenSetup)
        {
          return (specimenSetup.Plate?.Weld ?? specimenSetup.Pipe?.Weld) ?? null;
        }
    }
}
