/*
 * Converts legacy probe and wedge descriptions into business-model phased-array and conventional
 * probes by filling builders from an equipment builder factory and calling BuildResult. It also
 * compares legacy descriptions field by field with fixed tolerances. The default creators build a
 * 128-element legacy probe and a "Contact" legacy wedge, then send them through the same
 * conversion as caller data, so defaults and real data share one path. In the phased-array
 * conversion, the first wedge model entry chooses between a contact builder and an
 * integrated-wedge builder. Only the integrated path receives orientation and wedge geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Extensions;
using BaseUtil.Net.Math;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.Conventional;
using Minoza.BusinessCore.PhasedArray;
using Minoza.Model.Probe;
using Minoza.Model.UltrasoundTechnology;

namespace Minoza.BusinessCore
{
    /// <summary>
    /// A helper class to provide a default probe and legacy-wedge.
    /// This class actually delegates to the new business code, however
    /// the types are still legacy, so the clients need not altering.
    /// </summary>
    internal static class DefaultProbeHelper
    {
        /// <summary>
        /// The model name used when no model is known.
        /// </summary>
        private const string UNKNOWN = "Unknown";

        /// <summary>List of ProbeType.</summary>
        public enum ProbeType
        {
            Unknown,
            Custom,
            ConventionalUltrasoundSingle,
            ConventionalUltrasoundDual,
            PhasedArrayIntegratedWedge,
            PhasedArrayAngleBeam1,
            PhasedArrayAngleBeam2,
            PhasedArrayContact,
            PhasedArrayImmersion1,
            PhasedArrayImmersion2,
            PhasedArrayImmersion3,
            PhasedArrayPigTail128,
            PhasedarrayMultiprobe,
            PhasedArraySplitter
        }

        /// <summary>
        /// Represents legacy probe.
        /// </summary>
        public class DefaultProbe
        {
            /// <summary>
            /// Read by the conventional conversion, where only ConventionalUltrasoundDual changes
            /// the result, and by AreProbesEqual.
            /// </summary>
            public ProbeType ProbeType { get; set; }
            public uint ElementQuantity { get; set; }
            /// <summary>
            /// Used only for Round and DShape geometry in the conventional conversion.
            /// </summary>
            public double ElementDiameter { get; set; }
            /// <summary>
            /// Not read by any conversion or comparison in this class.
            /// </summary>
            public double ElementConnectionOffset { get; set; }
            public double ElementPitch { get; set; }
            public double Frequency { get; set; }
            /// <summary>
            /// Copied into both business models but left out of AreProbesEqual.
            /// </summary>
            public double ProbeFrequency { get; set; }
            /// <summary>
            /// ElementSide1Length and ElementSide2Length become element length and width, and only
            /// for Rectangular geometry.
            /// </summary>
            public double ElementSide1Length { get; set; }
            public double ElementSide2Length { get; set; }
            /// <summary>
            /// Only the first entry is read by the conversions and comparisons; an empty list
            /// stands for no model.
            /// </summary>
            public List<string> Model { get; set; } = new List<string>();
            public GeometryType? ElementGeometry { get; set; }
            /// <summary>
            /// Negative in legacy data; CreateBusinessPhasedArrayProbe adds its magnitude to the
            /// casing length.
            /// </summary>
            public double ReferencePoint { get; set; }
        }

        /// <summary>
        /// Represents legacy wedge.
        /// </summary>
        public class DefaultWedge
        {
            /// <summary>
            /// Used only by the conventional conversion; the phased-array wedge builder receives no
            /// delay.
            /// </summary>
            public double Delay { get; set; }
            public double ProbePrimaryOffset { get; set; }
            public double ProbeSecondaryOffset { get; set; }
            public double ProbeHeightOffset { get; set; }
            public double IncidentAngle { get; set; }
            /// <summary>
            /// Applied only on the integrated-wedge phased-array path.
            /// </summary>
            public TransducerOrientation ProbeOrientation { get; set; }
            /// <summary>
            /// Only the first entry is read; "Contact" makes the phased-array conversion use the
            /// contact builder and skip every wedge setting.
            /// </summary>
            public List<string> Model { get; set; } = new List<string>();
            /// <summary>
            /// In the conventional conversion, null and every value other than Shear become
            /// Longitudinal.
            /// </summary>
            public WaveType? WaveType { get; set; }
            public double Velocity { get; set; }
        }

        /// <summary>Creates business model of phased-array probe.</summary>
        /// <param name="legacyProbe">The legacy definition of the probe.</param>
        /// <param name="legacyWedge">The legacy definition of the wedge.</param>
        /// <param name="equipmentBuilderFactory">Factory to create business-models with.</param>
        /// <returns>The business model of phased-array probe probe.</returns>
        public static PhasedArrayProbe CreateBusinessPhasedArrayProbe(
            DefaultProbe legacyProbe,
            DefaultWedge legacyWedge,
            PhasedArrayEquipmentBuilderFactory equipmentBuilderFactory)
        {
            // The factory is not checked here; CreateDefaultPhasedArrayProbe checks it before
            // calling.
            if (legacyProbe == null)
            {
                throw new ArgumentNullException(nameof(legacyProbe));
            }

            if (legacyWedge == null)
            {
                throw new ArgumentNullException(nameof(legacyWedge));
            }

            IPhasedArrayTransducerBuilder transducerBuilder;
            IPhasedArrayBaseProbeBuilder probeBuilder;
            // Stays null on the contact path, and that null is what skips the wedge block further
            // down.
            IPhasedArrayWedgeBuilder wedgeBuilder = null;

            // An empty model list yields null, which fails the "Contact" test and selects the
            // integrated-wedge builder.
            var legacyWedgeModel = legacyWedge.Model.Count > 0 ? legacyWedge.Model[0] : null;
            if ("Contact".Equals(legacyWedgeModel))
            {
                var contactBuilder = equipmentBuilderFactory.CreateContactProbeBuilder();
                probeBuilder = contactBuilder;
                transducerBuilder = contactBuilder.TransducerBuilder;
            }
            else
            {
                // The true argument requests an integrated wedge, which supplies the WedgeBuilder
                // and Orientation used below.
                var integratedProbeBuilder = equipmentBuilderFactory.CreateProbeBuilder(ProbeConfigurationType.SingleLinearArray, true);
                probeBuilder = integratedProbeBuilder;
                transducerBuilder = integratedProbeBuilder.TransducerBuilder;
                integratedProbeBuilder.Orientation.Value = legacyWedge.ProbeOrientation;
                wedgeBuilder = integratedProbeBuilder.WedgeBuilder;
            }

            // Without a usable model, the transducer builder keeps the model and series it already
            // holds.
            var legacyProbeModel = legacyProbe.Model.Count > 0 ? legacyProbe.Model[0] : null;
            if (!string.IsNullOrWhiteSpace(legacyProbeModel))
            {
                transducerBuilder.Model.Value = legacyProbeModel;
                transducerBuilder.Serie.Value = PhasedArrayTransducerBuilder.GetSerieFromModel(legacyProbeModel);
            }

            transducerBuilder.InspectionFrequency.Value = legacyProbe.Frequency;
            transducerBuilder.ProbeFrequency.Value = legacyProbe.ProbeFrequency;

            // The legacy pitch is written as the primary-axis element length.
            transducerBuilder.PrimaryAxisBuilder.ElementLength.Value = legacyProbe.ElementPitch;
            transducerBuilder.PrimaryAxisBuilder.ElementQuantity.Value = (int)legacyProbe.ElementQuantity;
			// the legacy reference point is negative, the new business-model code sets
			// this along the business-model probe Z (legacy X+) normalized to the legacy probe element direction.
            transducerBuilder.PrimaryAxisBuilder.ReferencePoint.Value = legacyProbe.ReferencePoint;
			// ensures the casing-length complies with the legacy.
            ((PhasedArrayAxisLayoutBuilder)transducerBuilder.PrimaryAxisBuilder).IsCasingLengthAutoCalculated = false;
            // The element gap is read from the builder as it stands at this point. With a zero
            // gap, the default legacy probe gives (0 + 0.001) * 128 + 0.0005 = 0.1285. Multiplying
            // the negative reference point by -1 adds its magnitude to the element span.
            transducerBuilder.PrimaryAxisBuilder.CasingLength.Value =
                (transducerBuilder.PrimaryAxisBuilder.ElementGap.Value + legacyProbe.ElementPitch) * legacyProbe.ElementQuantity
                + legacyProbe.ReferencePoint * -1;

            // Reached only for wedges whose first model is not "Contact".
            if (wedgeBuilder != null)
            {
                if (!string.IsNullOrWhiteSpace(legacyWedgeModel))
                {
                    wedgeBuilder.Model.Value = legacyWedgeModel;
                    wedgeBuilder.Serie.Value = PhasedArrayWedgeBuilderBase.GetSerieFromModel(legacyWedgeModel);
                }

                wedgeBuilder.Angle.Value = legacyWedge.IncidentAngle;
                wedgeBuilder.Velocity.Value = legacyWedgeModel == "Contact" ? 25 : legacyWedge.Velocity;

                // this is kind of a Good-Guess...
                wedgeBuilder.Length.Value = System.Math.Abs(legacyWedge.ProbePrimaryOffset);
                // Length, width and height take absolute offsets, while the offsets below keep
                // their signs. For example, a primary offset of -0.0005 gives a length of 0.0005
                // and a primary offset of -0.0005.
                wedgeBuilder.Width.Value = System.Math.Abs(legacyWedge.ProbeSecondaryOffset);
                wedgeBuilder.Height.Value = System.Math.Abs(legacyWedge.ProbeHeightOffset);

                wedgeBuilder.OffsetBuilder.Primary.Value = legacyWedge.ProbePrimaryOffset;
                wedgeBuilder.OffsetBuilder.Secondary.Value = legacyWedge.ProbeSecondaryOffset;
                wedgeBuilder.OffsetBuilder.Tertiary.Value = legacyWedge.ProbeHeightOffset;
            }

            // The transducer and wedge builders were taken from probeBuilder, so no separate build
            // call is made for them.
            return probeBuilder.BuildResult();
        }

        /// <summary>Creates conventional probe.</summary>
        /// <param name="probe">The probe.</param>
        /// <param name="wedge">The wedge.</param>
        /// <param name="equipmentBuilderFactory">The equipment builder factory.</param>
        /// <returns>An initialized conventional probe.</returns>
        public static ConventionalProbe CreateBusinessConventionalProbe(DefaultProbe probe, DefaultWedge wedge, IConventionalEquipmentBuilderFactory equipmentBuilderFactory)
        {
            // Probe and wedge are checked; the factory is checked only by
            // CreateDefaultConventionalProbe.
            probe.ThrowIfNull();
            wedge.ThrowIfNull();

            // A dual-probe builder is used for every conventional probe, and Reset runs before any
            // value is set. Single or dual is chosen later through Type.
            var result = equipmentBuilderFactory.CreateDualProbeBuilder(true);
            result.Reset();

            // An empty list falls back to "Unknown"; a null or whitespace first entry skips the
            // assignment and leaves the builder's model unchanged.
            var probeModel = probe.Model.Count > 0 ? probe.Model[0] : UNKNOWN;
            if (!string.IsNullOrWhiteSpace(probeModel))
            {
                result.PulserTransducerBuilder.Model.Value = probeModel;
            }

            // Series and user identifier are fixed values here, unlike the phased-array path,
            // which derives the series from the model.
            result.PulserTransducerBuilder.Serie.Value = "Default";
            result.PulserTransducerBuilder.UserDefinedIdentifier.Value = "";
            // Without a geometry, none of shape, length, width or diameter is set; the default
            // legacy probe takes this route.
            if (probe.ElementGeometry != null)
            {
                result.PulserTransducerBuilder.ElementShape.Value = probe.ElementGeometry.Value;
                // Geometries other than Rectangular, Round and DShape set only the shape.
                switch (probe.ElementGeometry)
                {
                    case GeometryType.Rectangular:
                        result.PulserTransducerBuilder.ElementLength.Value = probe.ElementSide1Length;
                        result.PulserTransducerBuilder.ElementWidth.Value = probe.ElementSide2Length;
                        break;
                    case GeometryType.Round:
                    case GeometryType.DShape:
                        result.PulserTransducerBuilder.ElementDiameter.Value = probe.ElementDiameter;
                        break;
                }
            }

            result.PulserTransducerBuilder.InspectionFrequency.Value = probe.Frequency;
            result.PulserTransducerBuilder.ProbeFrequency.Value = probe.ProbeFrequency;

            // Only the probe type decides single or dual element; see Convert.
            result.Type.Value = Convert(probe.ProbeType);

            // Same fallback rule as the probe model: an empty list becomes "Unknown".
            var wedgeModel = wedge.Model.Count > 0 ? wedge.Model[0] : UNKNOWN;
            if (!string.IsNullOrWhiteSpace(wedgeModel))
            {
                result.WedgeBuilder.Model.Value = wedgeModel;
            }

            result.WedgeBuilder.Serie.Value = "Default";
            result.WedgeBuilder.UserDefinedIdentifier.Value = "";
            result.WedgeBuilder.Angle.Value = wedge.IncidentAngle;
            result.WedgeBuilder.Delay.Value = wedge.Delay;
            result.WedgeBuilder.Velocity.Value = wedge.Velocity;
            result.WedgeBuilder.OffsetBuilder.Primary.Value = wedge.ProbePrimaryOffset;
            result.WedgeBuilder.OffsetBuilder.Secondary.Value = wedge.ProbeSecondaryOffset;
            // The legacy height offset is not carried over; the tertiary offset is always 0 on
            // this path.
            result.WedgeBuilder.OffsetBuilder.Tertiary.Value = 0;

            result.WedgeBuilder.WaveType.Value = wedge.WaveType == WaveType.Shear ? WaveType.Shear : WaveType.Longitudinal;
            return result.BuildResult();
        }

        private static ProbeConfigurationType Convert(ProbeType probeType)
        {
            // Only ConventionalUltrasoundDual maps to DualElement; every other value, including
            // Unknown, Custom and the phased-array types, maps to SingleElement.
            return probeType == ProbeType.ConventionalUltrasoundDual
                ? ProbeConfigurationType.DualElement
                : ProbeConfigurationType.SingleElement;
        }

        /// <summary>
        /// Creates the default business phased array probe.
        /// </summary>
        /// <param name="equipmentBuilderFactory">The equipment builder factory.</param>
        /// <returns>The default <see cref="PhasedArrayProbe"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="equipmentBuilderFactory"/> is null.
        /// </exception>
        public static PhasedArrayProbe CreateDefaultPhasedArrayProbe(PhasedArrayEquipmentBuilderFactory equipmentBuilderFactory)
        {
            // Checked here because CreateBusinessPhasedArrayProbe validates only its legacy
            // arguments.
            if (equipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(equipmentBuilderFactory));
            }

            // The default wedge model is "Contact", so the contact builder produces the result and
            // no wedge values are applied.
            return CreateBusinessPhasedArrayProbe(CreateDefaultLegacyProbe(), CreateDefaultLegacyWedge(), equipmentBuilderFactory);
        }

        /// <summary>
        /// Creates the default business conventional probe.
        /// </summary>
        /// <param name="equipmentBuilderFactory">The equipment builder factory.</param>
        /// <returns>The default <see cref="ConventionalProbe"/>.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="equipmentBuilderFactory"/> is null.
        /// </exception>
        public static ConventionalProbe CreateDefaultConventionalProbe(IConventionalEquipmentBuilderFactory equipmentBuilderFactory)
        {
            if (equipmentBuilderFactory == null)
            {
                throw new ArgumentNullException(nameof(equipmentBuilderFactory));
            }

            // With the defaults, the null geometry leaves element dimensions unset and ProbeType
            // Custom becomes SingleElement.
            return CreateBusinessConventionalProbe(CreateDefaultLegacyProbe(), CreateDefaultLegacyWedge(), equipmentBuilderFactory);
        }

        /// <summary>Creates legacy default probe.</summary>
        /// <returns>The default legacy probe.</returns>
        public static DefaultProbe CreateDefaultLegacyProbe()
        {
            // Builds a new instance on each call, with 128 elements at a 0.001 pitch and both
            // frequencies at 5000000. The reference point of -0.0005 is half the pitch.
            return new DefaultProbe
            {
                ElementConnectionOffset = 0,
                ElementDiameter = 0.001,
                ElementGeometry = null, // no element geometry is defined by default.
                ElementPitch = 0.001,
                ElementQuantity = 128,
                ElementSide1Length = 0,
                ElementSide2Length = 0,
                Frequency = 5000000,
                ProbeFrequency = 5000000,
                Model = new List<string>() { UNKNOWN },
                ProbeType = ProbeType.Custom,
                ReferencePoint = -0.0005,
            };
        }

        /// <summary>Creates default legacy wedge.</summary>
        /// <returns>The legacy wedge.</returns>
        public static DefaultWedge CreateDefaultLegacyWedge()
        {
            // Builds a new instance on each call. The "Contact" model sends the phased-array
            // conversion to the contact builder, and the primary offset of -0.0005 equals the
            // default probe's reference point.
            return new DefaultWedge
            {
                Delay = 0,
                IncidentAngle = 0,
                Model = new List<string>() { "Contact" },
                ProbeHeightOffset = 0,
                ProbeOrientation = TransducerOrientation.Normal,
                ProbePrimaryOffset = -0.0005,
                ProbeSecondaryOffset = 0,
                Velocity = 25,
                WaveType = null, // in Jigs, this is NA.
            };
        }

        /// <summary>Check if two probes are equal.</summary>
        /// <param name="probeTechnology">The probe technology.</param>
        /// <param name="probe1">The first instance of <see cref="DefaultProbe"/>.</param>
        /// <param name="probe2">The second instance of <see cref="DefaultProbe"/>.</param>
        /// <returns>True if both probes are equal. False otherwise.</returns>
        public static bool AreProbesEqual(Technology probeTechnology, DefaultProbe probe1, DefaultProbe probe2)
        {
            // Two nulls are equal; a single null is unequal.
            if (probe1 == null)
            {
                return probe2 == null;
            }

            if (probe2 == null)
            {
                return false;
            }

            // For conventional probes, pitch and element quantity count as equal whatever their
            // values.
            var isPitchEqual = (probeTechnology == Technology.ConventionalUltrasound)
                               || Comparison.AreApproximatelyEqual(probe1.ElementPitch, probe2.ElementPitch);

            var isElementQuantityEqual = (probeTechnology == Technology.ConventionalUltrasound)
                                         || probe1.ElementQuantity.Equals(probe2.ElementQuantity);

            // Diameter uses a 1.5e-6 tolerance and also requires the same geometry, with two null
            // geometries matching.
            var isElementDiameterEqual = Comparison.AreApproximatelyEqual(probe1.ElementDiameter, probe2.ElementDiameter, 0.0000015)
                                         && probe1.ElementGeometry == probe2.ElementGeometry;

            // Side lengths use a 0.15e-6 tolerance, ten times tighter than the diameter tolerance.
            var isSide1EqualWithTolerance = Comparison.AreApproximatelyEqual(probe1.ElementSide1Length, probe2.ElementSide1Length, 0.15E-06);

            var isSide2EqualWithTolerance = Comparison.AreApproximatelyEqual(probe1.ElementSide2Length, probe2.ElementSide2Length, 0.15E-06);

            // Frequency is compared exactly, and the reference point with the default tolerance.
            // Models are compared by first entry, with an empty list counting as null.
            // ProbeFrequency and ElementConnectionOffset take no part in the result.
            return isElementDiameterEqual
                && isPitchEqual
                && isElementQuantityEqual
                && isSide1EqualWithTolerance
                && isSide2EqualWithTolerance
                && probe1.Frequency.Equals(probe2.Frequency)
                && Equals(probe1.Model.FirstOrDefault(), probe2.Model.FirstOrDefault())
                && probe1.ProbeType == probe2.ProbeType
                && Comparison.AreApproximatelyEqual(probe1.ReferencePoint, probe2.ReferencePoint);
        }

        /// <summary>Check if two wedges are equal.</summary>
        /// <param name="wedge1">The first instance of <see cref="DefaultWedge"/>.</param>
        /// <param name="wedge2">The second instance of <see cref="DefaultWedge"/>.</param>
        /// <returns>True if both wedges are equal. False otherwise.</returns>
        public static bool AreWedgesEqual(DefaultWedge wedge1, DefaultWedge wedge2)
        {
                // Null wedges are not handled here and throw; an empty model list compares as a null model.
                return
                    Comparison.AreApproximatelyEqual(wedge1.Delay, wedge2.Delay,1.0E-07)
                    && Comparison.AreApproximatelyEqual(wedge1.IncidentAngle, wedge2.IncidentAngle, 0.1)
                    && Equals(StringLeft(wedge1.Model.FirstOrDefault(), 19), StringLeft(wedge2.Model.FirstOrDefault(), 19))
                    && Comparison.AreApproximatelyEqual(wedge1.ProbeHeightOffset, wedge2.ProbeHeightOffset,0.0000015)
                    && wedge1.ProbeOrientation == wedge2.ProbeOrientation
                    && Comparison.AreApproximatelyEqual(wedge1.ProbePrimaryOffset, wedge2.ProbePrimaryOffset,0.0000015)
                    && Comparison.AreApproximatelyEqual(wedge1.ProbeSecondaryOffset, wedge2.ProbeSecondaryOffset,0.0000015)
                    && Comparison.AreApproximatelyEqual(wedge1.Velocity, wedge2.Velocity)
                    && wedge1.WaveType == wedge2.WaveType;
        }

        /// <summary>
        /// Lets AreWedgesEqual match wedge models on their first 19 characters, so two names that
        /// differ only after the nineteenth character are equal. That method uses fixed tolerances:
        /// 1e-7 for delay, 0.1 for angle and 1.5e-6 for offsets.
        /// </summary>
        private static string StringLeft(string value, int length)
        {
            // Null or empty input is returned unchanged, so two null first models compare equal
            // above.
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            // Math.Min keeps Substring in range; for example, "Contact" with a length of 19
            // returns all 7 characters.
            return value.Substring(0, System.Math.Min(length, value.Length));
        }
    }
}
