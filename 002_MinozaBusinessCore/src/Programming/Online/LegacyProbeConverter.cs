/*
 * Builds legacy facade probe and wedge records from conventional and phased-array business probes,
 * and checks legacy records for equality within per-field tolerances. The builders read the
 * pulser, wedge and orientation of the business probe. They fill the fields that do not apply to a
 * technology with fixed values, and the conventional wedge gets its wave type through
 * LegacyEnumConverter. The comparisons take either two legacy records, or a default probe or wedge
 * from DefaultProbeHelper plus a legacy record. For the second form, the default values are first
 * mapped to legacy enums through the private helpers. Model names are compared by their first 19
 * characters through StringLeft.
 */
using System;
using System.Collections.Generic;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using LegacyFacadeCLI;
using LegacyFacadeEnums = LegacyFacadeCLI.LegacyFacadeEnums;
using LegacyFacadeStructs = LegacyFacadeCLI.LegacyFacadeStructs;
using WaveType = Minoza.Model.UltrasoundTechnology.WaveType;

namespace Minoza.BusinessCore.Programming.Online
{
    /// <summary>
    /// All methods are static and hold no state. The builders are extension-method overloads picked
    /// by whether the argument is an IConventionalProbe or an IPhasedArrayProbe.
    /// </summary>
    internal static class LegacyProbeConverter
    {
        /// <summary>
        /// Return a LegacyFacade.Probe corresponding to an Minoza.BusinessCore.Conventional.ConventionalProbe
        /// </summary>
        /// <param name="probe">The Minoza.BusinessCore.Conventional.ConventionalProbe to convert</param>
        /// <returns>the corresponding LegacyFacade.Probe</returns>
        public static LegacyFacadeStructs.Probe CreateLegacyProbe(this IConventionalProbe probe)
        {
            if (probe == null) throw new ArgumentNullException("probe");

            // The probe type depends only on the configuration: DualElement gives
            // DUAL_LAUNCH_RECEIVE, and every other configuration gives COMPRESSION, whatever the
            // element shape.
            var probeType = probe.ProbeConfigurationType == Minoza.Model.Probe.ProbeConfigurationType.DualElement
                ? LegacyFacadeEnums.ProbeType.DUAL_LAUNCH_RECEIVE
                : LegacyFacadeEnums.ProbeType.COMPRESSION;

            // A round element is checked first, so if both shapes are set the round one wins. The
            // diameter is filled, the side lengths are zero and the geometry is LINE, which
            // matches ToLegacyElementGeometry's Round case.
            if (probe.Pulser.RoundElement != null)
            {
                return new LegacyFacadeStructs.Probe
                {
                    elementConnectionOffset = 0.0,
                    elementDiameter = probe.Pulser.RoundElement.Diameter,
                    elementGeometry = LegacyFacadeEnums.ProbeElementGeometry.LINE,
                    elementPitch = 0.0,
                    elementQuantity = 1,
                    elementSide1Length = 0.0,
                    elementSide2Length = 0.0,
                    frequency = probe.Pulser.InspectionFrequency,
                    model = new List<string> { probe.Pulser.Model },
                    probeType = probeType,
                    referencePoint = 0.0
                };
            }
            // For a rectangular element, Length goes to side 1, Width goes to side 2 and the
            // diameter is zero. Pitch stays zero and quantity stays one, as for the round element.
            if (probe.Pulser.RectangularElement != null)
            {
                return new LegacyFacadeStructs.Probe
                {
                    elementConnectionOffset = 0.0,
                    elementDiameter = 0.0,
                    elementGeometry = LegacyFacadeEnums.ProbeElementGeometry.RECTANGLE,
                    elementPitch = 0.0,
                    elementQuantity = 1,
                    elementSide1Length = probe.Pulser.RectangularElement.Length,
                    elementSide2Length = probe.Pulser.RectangularElement.Width,
                    frequency = probe.Pulser.InspectionFrequency,
                    model = new List<string> { probe.Pulser.Model },
                    probeType = probeType,
                    referencePoint = 0.0
                };
            }
            // If neither element shape is set, the method throws ArgumentNullException named
            // "probe", the same exception type as a null probe.
            throw new ArgumentNullException("probe");
        }

        /// <summary>
        /// Builds the legacy wedge for a conventional probe. Orientation is always
        /// BOTH_TO_THE_SAME_SIDE and the secondary offset is always zero. The height offset comes
        /// from Offset.Tertiary.
        /// </summary>
        public static LegacyFacadeStructs.Wedge CreateLegacyWedge(this IConventionalProbe probe)
        {
            if (probe == null) throw new ArgumentNullException("probe");

            // The wave type is converted before the record is built, so a wave type other than
            // Longitudinal or Shear throws NotSupportedException and no wedge is returned.
            var waveType = LegacyEnumConverter.GetLegacyWaveType(probe.Wedge.WaveType);
            // The primary offset is forced to zero only when the model string equals "Contact"
            // exactly, with ordinal and case-sensitive comparison. Any other model keeps
            // Offset.Primary.
            return new LegacyFacadeStructs.Wedge
            {
                delay = probe.Wedge.Delay,
                incidentAngle = probe.Wedge.Angle,
                model = new List<string> { probe.Wedge.Model },
                probeHeightOffset = probe.Wedge.Offset.Tertiary,
                probeOrientation = LegacyFacadeEnums.ProbeOrientation.BOTH_TO_THE_SAME_SIDE,
                probePrimaryOffset = probe.Wedge.Model == "Contact" ? 0.0 : probe.Wedge.Offset.Primary,
                probeSecondaryOffset = 0.0,
                velocity = probe.Wedge.Velocity,
                waveType = waveType
            };
        }

        public static LegacyFacadeStructs.Probe CreateLegacyProbe(this IPhasedArrayProbe probe)
        {
            if (probe == null) throw new ArgumentNullException("probe");

            // Pitch is the element gap plus the element length along the primary axis. For
            // example, a gap of 0.1 and a length of 0.5 give a pitch of 0.6. The element count is
            // cast to uint.
            return new LegacyFacadeStructs.Probe
            {
                elementConnectionOffset = 0.0,
                elementDiameter = 0.001,    // Not used for phased array
                elementGeometry = LegacyFacadeEnums.ProbeElementGeometry.UNDEFINED,    // Not used for phased array
                elementPitch = probe.Pulser.PrimaryAxis.ElementGap + probe.Pulser.PrimaryAxis.ElementLength,
                elementQuantity = (uint)probe.Pulser.Elements.Count,
                elementSide1Length = 0.0,    // Not used for phased array
                elementSide2Length = 0.0,    // Not used for phased array
                frequency = probe.Pulser.InspectionFrequency,
                model = new List<string> { probe.Pulser.Model },
                probeType = LegacyFacadeEnums.ProbeType.Array,
                referencePoint = 0.0
            };
        }

        public static LegacyFacadeStructs.Wedge CreateLegacyWedge(this IPhasedArrayProbe probe)
        {
            if (probe == null) throw new ArgumentNullException("probe");

            const int waveType = 0; // The only valid value is WaveType.LONGITUDINAL (0)
            double incidentAngle = probe.Wedge.Angle;
            // A dual wedge sends its Height as the height offset, while a single wedge sends
            // Offset.Tertiary. The primary and secondary offsets come straight from Offset in both
            // cases.
            double probeHeightOffset = probe.Wedge.IsDual ? probe.Wedge.Height : probe.Wedge.Offset.Tertiary;
            double probePrimaryOffset = probe.Wedge.Offset.Primary;
            double probeSecondaryOffset = probe.Wedge.Offset.Secondary;
            double velocity = probe.Wedge.Velocity;

            // Delay is fixed at zero, and orientation comes from the probe's transducer
            // orientation through GetLegacyProbeOrientation.
            return new LegacyFacadeStructs.Wedge
            {
                delay = 0.0,    // Not used for phased array
                incidentAngle = incidentAngle,
                model = new List<string> { probe.Wedge.Model },
                probeHeightOffset = probeHeightOffset,
                probeOrientation = GetLegacyProbeOrientation(probe.Orientation),
                probePrimaryOffset = probePrimaryOffset,
                probeSecondaryOffset = probeSecondaryOffset,
                velocity = velocity,
                waveType = waveType
            };
        }

        private static LegacyFacadeEnums.ProbeOrientation GetLegacyProbeOrientation(
            Minoza.Model.Probe.TransducerOrientation orientation)
        {
            // Only Reverse maps to BOTH_TO_THE_SAME_SIDE, and every other orientation, including
            // any added later, maps to BOTH_TO_THE_OPPOSITE_SIDE.
            return orientation == Model.Probe.TransducerOrientation.Reverse ?
                LegacyFacadeEnums.ProbeOrientation.BOTH_TO_THE_SAME_SIDE :
                LegacyFacadeEnums.ProbeOrientation.BOTH_TO_THE_OPPOSITE_SIDE;
        }

        public static bool AreLegacyWedgeEqual(LegacyFacadeStructs.Wedge wedge1, LegacyFacadeStructs.Wedge wedge2)
        {
            // The fields are checked in order and the check stops at the first mismatch. Delay
            // uses a tolerance of 1e-7, angle 0.1, and the three offsets 1.5e-6. Velocity uses the
            // comparison's default tolerance. Both model lists need a first entry. Model names
            // count as equal when their first 19 characters match, so "ABCDEFGHIJKLMNOPQRSTU" and
            // "ABCDEFGHIJKLMNOPQRSxx" are equal.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.delay, wedge2.delay, 0.0000001) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.incidentAngle, wedge2.incidentAngle, 0.1) &&
                StringLeft(wedge1.model[0], 19).Equals(StringLeft(wedge2.model[0], 19)) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.probeHeightOffset, wedge2.probeHeightOffset, 0.0000015) &&
                wedge1.probeOrientation.Equals(wedge2.probeOrientation) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.probePrimaryOffset, wedge2.probePrimaryOffset, 0.0000015) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.probeSecondaryOffset, wedge2.probeSecondaryOffset, 0.0000015) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.velocity, wedge2.velocity) &&
                wedge1.waveType.Equals(wedge2.waveType);
        }

        public static bool AreLegacyWedgeEqual(
            DefaultProbeHelper.DefaultWedge wedge1,
            LegacyFacadeStructs.Wedge wedge2)
        {
            // This uses the same tolerances and order as the legacy-to-legacy overload.
            // Orientation and wave type of the default wedge are converted to legacy enums first,
            // so they are compared as the legacy side would see them.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.Delay, wedge2.delay, 0.0000001) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.IncidentAngle, wedge2.incidentAngle, 0.1) &&
                StringLeft(wedge1.Model[0], 19).Equals(StringLeft(wedge2.model[0], 19)) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.ProbeHeightOffset, wedge2.probeHeightOffset, 0.0000015) &&
                GetLegacyProbeOrientation(wedge1.ProbeOrientation) == wedge2.probeOrientation &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.ProbePrimaryOffset, wedge2.probePrimaryOffset, 0.0000015) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.ProbeSecondaryOffset, wedge2.probeSecondaryOffset, 0.0000015) &&
                BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(wedge1.Velocity, wedge2.velocity) &&
                GetLegacyWaveType(wedge1.WaveType) == wedge2.waveType;
        }

        private static LegacyFacadeEnums.WaveType GetLegacyWaveType(WaveType? waveType)
        {
            // A default wedge with no wave type compares as LONGITUDINAL. A set value goes through
            // LegacyEnumConverter, so Longitudinal compares as COMPRESSION.
            return !waveType.HasValue
                ? LegacyFacadeEnums.WaveType.LONGITUDINAL
                : LegacyEnumConverter.GetLegacyWaveType(waveType.Value);
        }

        /// <summary>
        /// Simulate the Visual Basic StringLeft method - return the leftmost 'length' number of characters
        /// of the string 'value'. If length is greater than the length of the string, return a string of the
        /// same length as the input string.
        /// </summary>
        /// <param name="value">The source string</param>
        /// <param name="length">The number of characters to extract from the left if the source string</param>
        /// <returns>A string of length 'length', or a string of the same length as the input string if length is greater
        /// than the length of the string</returns>
        private static string StringLeft(string value, int length)
        {
            // Null or empty input is returned unchanged. If the first model of either wedge is
            // null, the Equals call in the comparisons receives or is made on null.
            if (string.IsNullOrEmpty(value)) return value;
            // Math.Min keeps Substring within range. For example, with length 19, "ABC" stays
            // "ABC" and a 25-character model keeps its first 19 characters.
            return value.Substring(0, Math.Min(length, value.Length));
        }

        public static bool AreLegacyProbeEqual(Minoza.Model.UltrasoundTechnology.Technology probeTechnology,
            LegacyFacadeStructs.Probe probe1, LegacyFacadeStructs.Probe probe2)
        {
            // Two nulls compare equal. A single null compares unequal.
            if (probe1 == null)
            {
                return probe2 == null;
            }
            if (probe2 == null)
            {
                return false;
            }
            // For conventional probes, pitch and element quantity count as equal without being
            // checked, because the conventional builder always writes pitch 0 and quantity 1.
            // Model, connection offset and reference point are never compared.
            bool pitchEquality = (probeTechnology == Minoza.Model.UltrasoundTechnology.Technology.ConventionalUltrasound)
                || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.elementPitch, probe2.elementPitch);
            bool quantityEquality = (probeTechnology == Minoza.Model.UltrasoundTechnology.Technology.ConventionalUltrasound)
                || probe1.elementQuantity.Equals(probe2.elementQuantity);
            // Diameter uses a tolerance of 1.5e-6, the side lengths 1.5e-7 and frequency 1e-4.
            // Geometry and probe type must match exactly.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.elementDiameter, probe2.elementDiameter,
                0.0000015)
              && probe1.elementGeometry.Equals(probe2.elementGeometry)
              && pitchEquality
              && quantityEquality
              && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.elementSide1Length, probe2.elementSide1Length,
                0.00000015)
              && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.elementSide2Length, probe2.elementSide2Length,
                0.00000015)
              && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.frequency, probe2.frequency, 0.0001)
              && probe1.probeType.Equals(probe2.probeType);
        }

        public static bool AreLegacyProbeEqual(Minoza.Model.UltrasoundTechnology.Technology probeTechnology,
            DefaultProbeHelper.DefaultProbe probe1, LegacyFacadeStructs.Probe probe2)
        {
            if (probe1 == null)
            {
                return probe2 == null;
            }
            if (probe2 == null)
            {
                return false;
            }
            bool pitchEquality = (probeTechnology == Minoza.Model.UltrasoundTechnology.Technology.ConventionalUltrasound)
                || BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.ElementPitch, probe2.elementPitch);
            bool quantityEquality = (probeTechnology == Minoza.Model.UltrasoundTechnology.Technology.ConventionalUltrasound)
                || probe1.ElementQuantity.Equals(probe2.elementQuantity);
            // Unlike the legacy-to-legacy overload, frequency here is compared with exact Equals
            // and no tolerance. Probe types from the two enums are matched by their underlying
            // integer values, and the default geometry is mapped to the legacy geometry first.
            return BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.ElementDiameter, probe2.elementDiameter,
                0.0000015)
              && ToLegacyElementGeometry(probe1.ElementGeometry) == probe2.elementGeometry
              && pitchEquality
              && quantityEquality
              && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.ElementSide1Length, probe2.elementSide1Length,
                0.00000015)
              && BaseUtil.Net.Math.Comparison.AreApproximatelyEqual(probe1.ElementSide2Length, probe2.elementSide2Length,
                0.00000015)
              && probe1.Frequency.Equals(probe2.frequency)
              && (int)probe1.ProbeType == (int)probe2.probeType;
        }

        private static LegacyFacadeEnums.ProbeElementGeometry ToLegacyElementGeometry(Model.Probe.GeometryType? shape)
        {
            // A missing shape maps to UNDEFINED, the geometry the phased-array builder writes.
            if (!shape.HasValue)
            {
                return LegacyFacadeEnums.ProbeElementGeometry.UNDEFINED;
            }
            // Round maps to LINE and Rectangular to RECTANGLE, matching the conventional builder,
            // and DShape maps to SQUARE. Any other shape throws NotSupportedException.
            switch (shape)
            {
                case Model.Probe.GeometryType.Rectangular:
                    return LegacyFacadeEnums.ProbeElementGeometry.RECTANGLE;
                case Model.Probe.GeometryType.Round:
                    return LegacyFacadeEnums.ProbeElementGeometry.LINE;
                case Model.Probe.GeometryType.DShape:
                    return LegacyFacadeEnums.ProbeElementGeometry.SQUARE;
                default:
                    throw new NotSupportedException();
            }            
        }
    }
}
