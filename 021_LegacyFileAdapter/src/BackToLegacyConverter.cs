/*
 * Translates values from the Minoza setup model into the enumerations and numeric codes of the
 * Rdtiff types. Each converter is a switch that maps one setup value to one Rdtiff value and
 * throws a plain Exception for a value it does not list, except the material, filter and
 * correction helpers, which never throw. The connector finders walk a device's connector lists,
 * descending through adapters, and GetGroupProbeFrequency combines them to read the pulser
 * frequency behind a group's connector. All members are private and static and keep no state, so
 * calls can be made in any order.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Setup;
using Minoza.BusinessCore.Setup.Conventional;
using Minoza.BusinessCore.Setup.Enums;
using Minoza.BusinessCore.Setup.PhasedArray;
using Rdtiff;
using UltrasoundFoundation;
using SetupProbeOrientation = Minoza.BusinessCore.Setup.Enums.ProbeOrientation;

namespace LegacyFileAdapter
{
    public static class BackToLegacyConverter
    {
        /// <summary>
        /// Returns -1 for true and 0 for false, the values used by the VARIANT_BOOL convention,
        /// instead of 1 and 0.
        /// </summary>
        private static int BoolToVariantBool(bool value)
        {
            int result = -1;
            if (!value)
            {
                // All bits of -1 are set, so the bitwise complement turns it into 0.
                result = ~result;
            }

            // The short cast leaves both -1 and 0 unchanged, and widening back to int
            // sign-extends, so true comes back as -1 rather than 65535.
            short value16 = (short)result;
            return value16;
        }

        /// <summary>
        /// Matches the setup material name exactly, with case-sensitive ordinal comparison, so
        /// "aluminium" or "Aluminium " fall through to the default branch.
        /// </summary>
        private static tagSpecimen_enumMaterialType ConvertMaterialTypeToRdtiff(string setupType)
        {
            switch (setupType)
            {
                case "Aluminium_Oxide":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_ALUMINIUM_OXIDE;
                case "Aluminium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_ALUMINIUM;
                case "Berylium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_BERYLLIUM;
                case "Brass":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_BRASS;
                case "Cadmium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_CADMIUM;
                case "Copper":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_COPPER;
                case "Crown_Glass":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_CROWN_GLASS;
                case "Glycerin":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_GLYCERIN;
                case "Gold":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_GOLD;
                case "Ice":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_ICE;
                case "Inconel":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_INCONEL;
                case "Iron":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_IRON;
                case "Iron_Cast":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_CAST_IRON;
                case "Lead":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_LEAD;
                case "Magnesium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_MAGNESIUM;
                case "Mercury":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_MERCURY;
                case "Molybdenum":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_MOLYBDENUM;
                case "Monel":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_MONEL;
                case "Neoprene":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_NEOPRENE;
                case "Nickel":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_NICKEL;
                case "Nylon":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_NYLON;
                case "Oil_SAE":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_OIL_SAE;
                case "Platinum":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_PLATINUM;
                case "Plexiglass":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_PLEXIGLASS;
                case "Polyethylene":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_POLYETHYLENE;
                case "Polystyrene":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_POLYSTYRENE;
                case "Polyurethane":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_POLYURETHANE;
                case "Quartz":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_QUARTZ;
                case "Rubber_Butyl":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_RUBBER_BUTYL;
                case "Silver":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_SILVER;
                case "Steel_Mild":
                // A second spelling, with a comma and a space, is accepted for the same mild steel
                // value.
                case "STEEL, MILD":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_STEEL_MILD;
                case "Steel_Stainless":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_STEEL_STAINLESS;
                case "Teflon":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_TEFLON;
                case "Tin":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_TIN;
                case "Titanium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_TITANIUM;
                case "Tungsten":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_TUNGSTEN;
                case "Uranium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_URANIUM;
                case "Water":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_WATER;
                case "Zinc":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_ZINC;
                case "Zirconium":
                    return tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_ZIRCONIUM;
                default:
                    // Composite is checked here rather than as a case. Any other string, null
                    // included, yields MATERIAL_NONE instead of an exception.
                    return setupType == "Composite" ? tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_COMPOSITE : tagSpecimen_enumMaterialType.GF_PARAM_MATERIAL_NONE;
            }
        }

        /// <summary>
        /// Only Conventional and PhasedArray have an Rdtiff technology. Any other value, such as
        /// UTForAerospaceInspection, throws even though GetGroupProbeFrequency accepts it.
        /// </summary>
        private static _ETechnology ConvertTechnologyToRdtiffGroupTechnology(Technology technology)
        {
            switch (technology)
            {
                case Technology.Conventional:
                    return _ETechnology.ETechnology_Conventional;
                case Technology.PhasedArray:
                    return _ETechnology.ETechnology_Phased_Array;
                default:
                    throw new Exception("Invalid technology.");
            }
        }

        /// <summary>
        /// Chooses the linear group mode that matches the technology, with the same two accepted
        /// values and the same failure as the technology converter above.
        /// </summary>
        private static tageGroupMode ConvertTechnologyToRdtiffGroupMode(Technology technology)
        {
            switch (technology)
            {
                case Technology.Conventional:
                    return tageGroupMode.GF_EGROUP_MODE_UT_LINEAR;
                case Technology.PhasedArray:
                    return tageGroupMode.GF_EGROUP_MODE_UTPA_LINEAR;
                default:
                    throw new Exception("Invalid technology.");
            }
        }

        /// <summary>
        /// Byte codes follow the order Off=0, Positive=1, Negative=2, Full=3. Any other value
        /// throws.
        /// </summary>
        private static byte ConvertRectificationToRdtiff(RectificationType value)
        {
            switch (value)
            {
                case RectificationType.Off:
                    return 0;
                case RectificationType.Positive:
                    return 1;
                case RectificationType.Negative:
                    return 2;
                case RectificationType.Full:
                    return 3;
                default:
                    throw new Exception("Invalid rectification.");
            }
        }

        /// <summary>
        /// Maps each of the three transceiver modes to its Rdtiff receiver mode. Anything else
        /// throws.
        /// </summary>
        private static tagFblUTReceiver_enumMode ConvertTransceiverModeToRdtiff(TransceiverMode value)
        {
            switch (value)
            {
                case TransceiverMode.Pulse_echo:
                    return tagFblUTReceiver_enumMode.GF_PARAM_PE_MODE;
                case TransceiverMode.Pitch_catch:
                    return tagFblUTReceiver_enumMode.GF_PARAM_PC_MODE;
                case TransceiverMode.Tandem:
                    return tagFblUTReceiver_enumMode.GF_PARAM_TANDEM_MODE;
                default:
                    throw new Exception("Invalid transceiver mode.");
            }
        }

        /// <summary>
        /// ScopeSettings gives code 0 and every other filter type gives code 2, so code 1 is never
        /// produced and no filter type is rejected.
        /// </summary>
        private static uint ConvertFilterTypeToRdtiff(FilterType type)
        {
            return type == FilterType.ScopeSettings ? 0u : 2u;
        }

        /// <summary>
        /// Only longitudinal and shear waves are mapped. Any other wave type throws.
        /// </summary>
        private static tagenumWaveType ConvertWaveTypeToRdtiff(WaveType value)
        {
            switch (value)
            {
                case WaveType.Longitudinal:
                    return tagenumWaveType.GF_PARAM_LONGITUDINAL_WAVE_TYPE;
                case WaveType.Shear:
                    return tagenumWaveType.GF_PARAM_SHEAR_WAVE_TYPE;
                default:
                    throw new Exception("Invalid wave type.");
            }
        }

        /// <summary>
        /// NormalBeamStraightWavePA maps to the ultrasound probe type and
        /// SingleElementStraightWavePA to the immersion type. Every other configuration throws.
        /// </summary>
        private static tagEProbeTypeUltrasound ConvertConventionalProbeType(ProbeConfigurationType value)
        {
            switch (value)
            {
                case ProbeConfigurationType.NormalBeamStraightWavePA:
                    return tagEProbeTypeUltrasound.GF_PROBE_ADAPTER_PA_TYPE_ULTRASOUND;
                case ProbeConfigurationType.SingleElementStraightWavePA:
                    return tagEProbeTypeUltrasound.GF_PROBE_ADAPTER_PA_TYPE_IMMERSION;
                default:
                    throw new Exception("Invalid probe type.");
            }
        }

        /// <summary>
        /// Forward maps to the orientation toward the wedge side and Backward to the one against
        /// it.
        /// </summary>
        private static tageOrientationOfProbeOnWedge ConvertProbeOrientation(SetupProbeOrientation orientation)
        {
            switch (orientation)
            {
                case SetupProbeOrientation.Forward:
                    return tageOrientationOfProbeOnWedge.GF_ORIENTATION_TOWARD_WEDGE_SIDE;
                case SetupProbeOrientation.Backward:
                    return tageOrientationOfProbeOnWedge.GF_ORIENTATION_AGAINST_WEDGE_SIDE;
                default:
                    throw new Exception("Invalid orientation.");
            }
        }

        /// <summary>
        /// A disabled gate returns GATE_OFF before the configuration type is read, so a disabled
        /// gate never throws whatever its type.
        /// </summary>
        private static tagEGateGeometry ConvertGateGeometryToRdtiff(bool isEnabled, GateConfigurationType value)
        {
            if (!isEnabled)
                return tagEGateGeometry.GF_PARAM_GATE_OFF;

            switch (value)
            {
                case GateConfigurationType.RF:
                    return tagEGateGeometry.GF_PARAM_GATE_RF;
                case GateConfigurationType.FL:
                    return tagEGateGeometry.GF_PARAM_GATE_FL;
                default:
                    throw new Exception("Invalid gate geometry.");
            }
        }

        /// <summary>
        /// A missing value means full-scan synchronisation and 0 means V-path synchronisation. Any
        /// other number, for example 1, throws.
        /// </summary>
        private static tagEAScanSynchronisation GetRdtiffAScanSynchronization(uint? value)
        {
            if (!value.HasValue)
                return tagEAScanSynchronisation.GF_PARAM_FULL_SCAN;

            switch (value.Value)
            {
                case 0:
                    return tagEAScanSynchronisation.GF_PARAM_VPATH_SCAN;
                default:
                    throw new Exception("Invalid A-Scan synchro.");
            }
        }

        /// <summary>
        /// Returns Refracted for every gate configuration type.
        /// </summary>
        private static PathCorrectionType GetGateRdtiffPathCorrection(GateConfigurationType gateConfigurationType)
        {
            return PathCorrectionType.Refracted;
        }

        /// <summary>
        /// FL gates get angle correction Off and every other type, RF included, gets On.
        /// </summary>
        private static AngleCorrectionType GetGateRdtiffAngleCorrection(GateConfigurationType gateConfigurationType)
        {
            return gateConfigurationType != GateConfigurationType.FL ? AngleCorrectionType.On : AngleCorrectionType.Off;
        }

        /// <summary>
        /// Uses the same FL-off, otherwise-on rule as the Rdtiff variant above, expressed for the
        /// setup side.
        /// </summary>
        private static AngleCorrectionType GetGateSetupAngleCorrection(GateConfigurationType gateConfigurationType)
        {
            return gateConfigurationType != GateConfigurationType.FL ? AngleCorrectionType.On : AngleCorrectionType.Off;
        }

        /// <summary>
        /// Amplitude maps to measurement mode and Eventual to event mode. Anything else throws.
        /// </summary>
        private static tagEGateMeasurementMode ConvertGateMeasurementModeToRdtiff(GateEventType value)
        {
            switch (value)
            {
                case GateEventType.Amplitude:
                    return tagEGateMeasurementMode.GF_PARAM_GATE_MEASUREMENT_TYPE;
                case GateEventType.Eventual:
                    return tagEGateMeasurementMode.GF_PARAM_GATE_EVENT_MODE;
                default:
                    throw new Exception("Invalid gate measurement mode.");
            }
        }

        /// <summary>
        /// Fixed maps to a fixed peak and Peak to the automatic peak mode.
        /// </summary>
        private static tagEGatePeakMode ConvertGatePeakModeToRdtiff(GatePeakType value)
        {
            switch (value)
            {
                case GatePeakType.Fixed:
                    return tagEGatePeakMode.GF_PARAM_FIXED_PEAK;
                case GatePeakType.Peak:
                    return tagEGatePeakMode.GF_PARAM_AUTO_PEAK;
                default:
                    throw new Exception("Invalid gate peak mode.");
            }
        }

        /// <summary>
        /// Each gate signal polarity maps to the threshold type of the same name.
        /// </summary>
        private static tagFblUTGate_enumThresholdType ConvertThresholdTypeToRdtiff(GateSignalPolarity value)
        {
            switch (value)
            {
                case GateSignalPolarity.Positive:
                    return tagFblUTGate_enumThresholdType.GF_PARAM_THRESHOLD_TYPE_POSITIVE;
                case GateSignalPolarity.Negative:
                    return tagFblUTGate_enumThresholdType.GF_PARAM_THRESHOLD_TYPE_NEGATIVE;
                case GateSignalPolarity.Both:
                    return tagFblUTGate_enumThresholdType.GF_PARAM_THRESHOLD_TYPE_BOTH;
                default:
                    throw new Exception("Invalid gate threshold type.");
            }
        }

        /// <summary>
        /// A missing ID means no synchronising gate. IDs 0, 1 and 2 map to gates A, B and I, and
        /// any other ID, for example 3, throws.
        /// </summary>
        private static tagEGate ConvertGateSynchronizationGateIdToRdtiff(uint? value)
        {
            if (!value.HasValue)
                return tagEGate.GF_GATE_UNDEFINED;

            switch (value.Value)
            {
                case 0:
                    return tagEGate.GF_GATE_A;
                case 1:
                    return tagEGate.GF_GATE_B;
                case 2:
                    return tagEGate.GF_GATE_I;
                default:
                    throw new Exception("Invalid gate ID.");
            }
        }

        /// <summary>
        /// Depth-first search that tests each connector before the connectors on its adapter, so
        /// the first match in that order wins. A connector counts only when its ID matches and it
        /// has a probe. A matching ID with no probe is skipped, but its adapter is still searched.
        /// Returns null when nothing matches.
        /// </summary>
        private static PhasedArrayConnectorSetup FindPhasedArrayConnector(List<PhasedArrayConnectorSetup> connectors, uint id)
        {
            foreach (var setup in connectors)
            {
                if (setup.Identifier == id && setup.Probe != null)
                    return setup;

                var adapterSetup = setup.Adapter;
                if (adapterSetup != null)
                {
                    // Recurses into the adapter's own phased-array connectors, so adapters chained
                    // behind adapters are searched too.
                    var result = FindPhasedArrayConnector(adapterSetup.PhasedArrayConnectorSetups, id);
                    if (result != null)
                        return result;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches only the given list without descending into adapters. A matching ID counts only
        /// if a probe pulser is attached, otherwise the loop continues and may return null.
        /// </summary>
        private static ConventionalConnectorSetup FindConventionalConnector(List<ConventionalConnectorSetup> connectors, uint id)
        {
            foreach (var setup in connectors)
            {
                if (setup.Identifier == id)
                    if (setup.ProbePulser != null)
                        return setup;
            }
            return null;
        }

        /// <summary>
        /// Finds conventional connectors that hang off adapters of phased-array connectors. For
        /// each connector that has an adapter, the adapter's conventional connectors are checked
        /// before its nested phased-array connectors, and connectors without an adapter are
        /// skipped.
        /// </summary>
        private static ConventionalConnectorSetup FindConventionalConnectorOnAdapter(List<PhasedArrayConnectorSetup> connectors, uint id)
        {
            foreach (var setup in connectors)
            {
                var adapterSetup = setup.Adapter;
                if (adapterSetup != null)
                {
                    // A conventional connector counts only when both its ID matches and a probe
                    // pulser is attached.
                    foreach (var conventionalSetup in adapterSetup.ConventionalConnectorSetups)
                    {
                        if (conventionalSetup.Identifier == id)
                            if (conventionalSetup.ProbePulser != null)
                                return conventionalSetup;
                    }

                    // Descends into the adapter's phased-array connectors so deeper adapters are
                    // reached. A non-null result ends the search at once.
                    var result = FindConventionalConnectorOnAdapter(setup.Adapter.PhasedArrayConnectorSetups, id);
                    if (result != null)
                        return result;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the pulser frequency of the probe on the group's connector, searching only the
        /// first device setup. It throws when the connector is not found or the technology is not
        /// handled.
        /// </summary>
        private static double GetGroupProbeFrequency(ContextGroupSetup group, BusinessSetup setup)
        {
            var connectorId = group.ConnectorIdentifier;
            var technology = group.ConnectorTechnology;

            // Only the first device setup is consulted, so a setup with no devices fails on this
            // index.
            var deviceSetup = setup.DeviceSetups[0];

            // Conventional groups search only the top-level conventional connectors. A miss falls
            // through to the exception at the end.
            if (technology == Technology.Conventional)
            {
                var conventionalSetup = FindConventionalConnector(deviceSetup.ConventionalTechnology.Connectors, connectorId);
                if (conventionalSetup != null)
                {
                    return conventionalSetup.ProbePulser.Pulser.Frequency;
                }
            }
            else if (technology == Technology.PhasedArray || technology == Technology.UTForAerospaceInspection)
            {
                // PhasedArray and UTForAerospaceInspection groups look among the phased-array
                // connectors first. If that fails, they look among conventional connectors on
                // adapters. For example, connector ID 5 sitting as a conventional connector on an
                // adapter is not found by the first search but is returned by the second.
                var phasedArraySetup = FindPhasedArrayConnector(deviceSetup.PhasedArrayTechnology.Connectors, connectorId);
                if (phasedArraySetup == null)
                {
                    var adapterConventionalSetup = FindConventionalConnectorOnAdapter(deviceSetup.PhasedArrayTechnology.Connectors, connectorId);
                    if (adapterConventionalSetup != null)
                        return adapterConventionalSetup.ProbePulser.Pulser.Frequency;
                }
                else
                {
                    // A non-null result from FindPhasedArrayConnector always has a probe, so this
                    // read of the probe's pulser needs no further null check on Probe.
                    return phasedArraySetup.Probe.Pulser.Frequency;
                }
            }

            // Reached for any other technology, or when no connector with the group's ID has a
            // probe attached.
            throw new Exception("No probe is configured for that group");
        }
    }
}
