/*
 * Fills the delay calculator's parameter object from the specimen, probe, wedge, active elements
 * and wave paths. Each subclass supplies that object and its own grid rules.
 * UpdateConfigurationInformation should run before UpdateActiveElements and UpdateRayInformation,
 * because those read the element list and the wedge type it sets. Wedge material is not given
 * directly: the wedge longitudinal velocity is matched against nominal water, Rexolite, Aqualene
 * and polyurethane velocities to pick density, transverse velocity and attenuation. The nested
 * Factory picks the subclass from the specimen geometry and a static disable switch.
 */
using System;
using System.Collections.Generic;
using BaseUtil.Net.Math;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using Minoza.Model;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.UltrasoundTechnology;
using ProbeType = DelayCalculatorCLI.ProbeType;
using WedgeType = DelayCalculatorCLI.WedgeType;

namespace Minoza.BusinessCore.FullMatrixCapture
{
    internal abstract class TfmCalculatorUpdater : ITfmCalculatorUpdater
    {
        /// <summary>
        /// Passed as the probe skew angle for every probe configured here.
        /// </summary>
        private const double DefaultSkew = 90;
        /// <summary>
        /// Nominal material properties, used after a wedge's longitudinal velocity matches one of
        /// the longitudinal velocities below; water's transverse velocity is zero.
        /// </summary>
        protected const double WaterDensity = 1.0;
        protected const double WaterTransverseSoundVelocity = 0;
        protected const double WaterLongitudinalSoundVelocity = 1480;
        protected const double WaterLongitudinalAttenuationCoefficient = 0.01;
        protected const double RexoliteDensity = 1.05;
        protected const double RexoliteTransverseSoundVelocity = 1160;
        protected const double RexoliteLongitudinalSoundVelocity = 2330;
        protected const double RexoliteLongitudinalAttenuationCoefficient = 0.4;
        protected const double AqualeneDensity = 0.92;
        protected const double AqualeneTransverseSoundVelocity = 800;
        protected const double AqualeneLongitudinalSoundVelocity = 1615;
        protected const double AqualeneLongitudinalAttenuationCoefficient = 0.6;
        protected const double PolyurethaneDensity = 1.1;
        protected const double PolyurethaneTransverseSoundVelocity = 670;
        protected const double PolyurethaneLongitudinalSoundVelocity = 1220;
        protected const double PolyurethaneLongitudinalAttenuationCoefficient = 11;

        /// <summary>
        /// Every setter in this class writes into this object, so all of them act on the subclass's
        /// current parameters.
        /// </summary>
        public abstract FullMatrixCaptureCalculator.TfmCalculatorParametersBase TfmCalculatorParameters { get; }

        public abstract void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen, ITotalFocusingMethodComputationZone computationZone);
        public abstract void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe);

        public DelayCalculatorCLI.TfmSetup GetTfmSetup()
        {
            return TfmCalculatorParameters.TfmSetup;
        }

        protected TfmCalculatorUpdater()
        {
        }

        public void SetLongitudinalVelocityInCalculatorParameters(double longitudinalVelocity)
        {
            // Overwrites only this value; the rest of the specimen information stays as set by
            // UpdateConfigurationInformation.
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.LongitudinalVelocity = longitudinalVelocity;
        }

        public void SetShearVelocityInCalculatorParameters(double shearVelocity)
        {
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.TransverseVelocity = shearVelocity;
        }

        public void UpdateActiveElements(IEnumerable<uint> pulsers, IEnumerable<uint> receivers)
        {
            // The HashSet collapses duplicate indices; an index with no matching element number is
            // ignored.
            var setOfPulserIndexes = new HashSet<uint>(pulsers);
            // The result follows the order of the configured element list, not the order of the
            // input indices.
            var activePulsers = GetActiveElements(TfmCalculatorParameters.TfmSetup.ProbeInformations.Elements,
                setOfPulserIndexes);

            var setOfReceiversIndexes = new HashSet<uint>(receivers);
            var activeReceivers = GetActiveElements(TfmCalculatorParameters.TfmSetup.ProbeInformations.Elements,
                setOfReceiversIndexes);

            TfmCalculatorParameters.PairActiveElements = new DelayCalculatorCLI.PairActiveElements(
                activePulsers, activeReceivers);
        }

        public void UpdateConfigurationInformation(ISpecimen specimen, IPhasedArrayProbe probe, IDictionary<WaveType, IVelocity> velocities)
        {
            var tfmSetup = TfmCalculatorParameters.TfmSetup;
            // Specimen, probe, then wedge; the wedge step throws ArgumentException when the probe
            // has neither a wedge nor a dual wedge.
            SetSpecimenInformations(tfmSetup, specimen, velocities);
            SetProbeInformations(tfmSetup, probe);
            SetWedgeInformation(tfmSetup, probe);
        }

        public void UpdateRayInformation(TfmInspectionTechnique technique,
            IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            var rayInformationInTransmission = GetRayInformation(waveTypesInTransmission, TfmCalculatorParameters.TfmSetup); 
            // Reception may reuse the transmission wave types depending on the technique; see
            // ChooseWaveTypesInReception.
            var rayInformationInReception = GetRayInformationInReception(technique,
                waveTypesInReception, waveTypesInTransmission);

            TfmCalculatorParameters.PairRayInfo = new DelayCalculatorCLI.PairRayInformation(rayInformationInTransmission, rayInformationInReception);
        }

        protected virtual void SetSpecimenInformations(DelayCalculatorCLI.TfmSetup configInfo, ISpecimen specimen, IDictionary<WaveType, IVelocity> velocities)
        {
            var specimenMaterialClass = specimen.GetPart().MaterialClass;
            configInfo.SpecimenInformations.Density = specimenMaterialClass.Density.Value;
            // A longitudinal velocity entry must exist; shear is optional and becomes 0 when
            // absent.
            configInfo.SpecimenInformations.LongitudinalVelocity =
                velocities[WaveType.Longitudinal].TotalVelocity.Value;
            configInfo.SpecimenInformations.TransverseVelocity = velocities.TryGetValue(WaveType.Shear, out var shearVelocity)
                ? shearVelocity.TotalVelocity.Value
                : 0;
            configInfo.SpecimenInformations.LongitudinalWaveAttenuationCoefficient =
                specimenMaterialClass.LongitudinalWaveAttenuationCoefficient.Value;
            configInfo.SpecimenInformations.TransverseWaveAttenuationCoefficient =
                specimenMaterialClass.ShearWaveAttenuationCoefficient.Value;
        }

        /// <summary>
        /// Diameter in millimetres from the pipe's outer radius or the bar's radius; a plate counts
        /// as infinitely large via double.MaxValue.
        /// </summary>
        protected static double GetSpecimenOuterDiameter(ISpecimen specimen)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return double.MaxValue;
                case PartType.Pipe:
                    return specimen.Pipe.OuterRadius.ValueIn(UnitType.Millimeter) * 2;
                case PartType.Bar:
                    return specimen.Bar.Radius.ValueIn(UnitType.Millimeter) * 2;
                default:
                    throw new NotSupportedException("This type of specimen is not supported in TFM.");
            }
        }

        /// <summary>
        /// An angled wedge gives a window of [-L, L]; a flat wedge is shifted back: with length 40,
        /// MinIndex is -60 and, via GetGridInfoMaxIndex, MaxIndex is 20.
        /// </summary>
        protected static double GetGridInfoMinIndex(DelayCalculatorCLI.TfmSetup configInfo)
        {
            if (!Comparison.AreApproximatelyEqual(configInfo.WedgeInformations.Angle, 0))
            {
                return -configInfo.WedgeInformations.Length;
            }
            else
            {
                return -1.5 * configInfo.WedgeInformations.Length;
            }
        }

        protected static double GetGridInfoMaxIndex(double minIndex, DelayCalculatorCLI.TfmSetup configInfo)
        {
            return minIndex + 2 * configInfo.WedgeInformations.Length;
        }

        protected static ProbeType ToCalculatorProbeType(ProbeConfigurationType probeConfigurationType)
        {
            switch (probeConfigurationType)
            {
                case ProbeConfigurationType.OneLinearArrayProbe:
                    return ProbeType.Linear;
                case ProbeConfigurationType.OneMatrixArrayProbe:
                    return ProbeType.Matrix;
                case ProbeConfigurationType.TwoMatrixArrayProbesInPitchCatchMode:
                    return ProbeType.Matrix2MatricesPC;
                default:
                    throw new NotSupportedException("This type of probe is not supported in TFM.");
            }
        }

        private static double GetElementGap(double frequency)
        {
            // The gap is subtracted from element length to get width: 0.00008 below 1e7 and
            // 0.00004 from 1e7 up.
            return frequency < 1e7 ? 0.00008 : 0.00004;
        }

        /// <summary>
        /// Materials are tested in the order Rexolite, water, Aqualene, polyurethane, and the first
        /// match wins; an unmatched velocity gives 0.
        /// </summary>
        private static double GetWedgeTransverseVelocity(double longitudinalVelocity)
        {
            if (IsWedgeMaterialRexolite(longitudinalVelocity))
            {
                return RexoliteTransverseSoundVelocity;
            }
            if (IsWedgeMaterialWater(longitudinalVelocity))
            {
                return WaterTransverseSoundVelocity;
            }
            if (IsWedgeMaterialAqualene(longitudinalVelocity))
            {
                return AqualeneTransverseSoundVelocity;
            }
            if (IsWedgeMaterialPolyurethane(longitudinalVelocity))
            {
                return PolyurethaneTransverseSoundVelocity;
            }
            return 0;
        }

        /// <summary>
        /// Same matching order as the transverse velocity; an unmatched velocity falls back to
        /// density 1.0.
        /// </summary>
        private static double GetWedgeDensity(double longitudinalVelocity)
        {
            if (IsWedgeMaterialRexolite(longitudinalVelocity))
            {
                return RexoliteDensity;
            }
            if (IsWedgeMaterialWater(longitudinalVelocity))
            {
                return WaterDensity;
            }
            if (IsWedgeMaterialAqualene(longitudinalVelocity))
            {
                return AqualeneDensity;
            }
            if (IsWedgeMaterialPolyurethane(longitudinalVelocity))
            {
                return PolyurethaneDensity;
            }
            return 1.0;
        }

        /// <summary>
        /// An unmatched velocity falls back to the water attenuation coefficient.
        /// </summary>
        private static double GetWedgeLongitudinalAttenuation(double longitudinalVelocity)
        {
            if (IsWedgeMaterialRexolite(longitudinalVelocity))
            {
                return RexoliteLongitudinalAttenuationCoefficient;
            }
            if (IsWedgeMaterialWater(longitudinalVelocity))
            {
                return WaterLongitudinalAttenuationCoefficient;
            }
            if (IsWedgeMaterialAqualene(longitudinalVelocity))
            {
                return AqualeneLongitudinalAttenuationCoefficient;
            }
            if (IsWedgeMaterialPolyurethane(longitudinalVelocity))
            {
                return PolyurethaneLongitudinalAttenuationCoefficient;
            }
            return WaterLongitudinalAttenuationCoefficient;
        }

        private static void SetProbeInformations(DelayCalculatorCLI.TfmSetup configInfo, IPhasedArrayProbe probe)
        {
            DelayCalculatorCLI.ProbeInformation probeInformations = configInfo.ProbeInformations;
            probeInformations.Type = ToCalculatorProbeType(probe.ProbeConfigurationType);
            // Only a dual wedge gets a real secondary axis; otherwise the probe is one row: one
            // element, spacing 0, elevation taken from the pulser.
            bool isProbeDualWedge = probe.DualWedge != null;
            probeInformations.ElementQuantityOnPrimaryAxis = (byte)probe.Pulser.PrimaryAxis.ElementQuantity;
            probeInformations.ElementQuantityOnSecondaryAxis = isProbeDualWedge
                ? (byte)probe.Pulser.SecondaryAxis.ElementQuantity
                : (byte)1;
            probeInformations.ProbeSkewAngle = DefaultSkew;
            probeInformations.SpacingOnPrimaryAxis = probe.Pulser.PrimaryAxis.ElementPitch;
            probeInformations.SpacingOnSecondaryAxis = isProbeDualWedge
                ? probe.Pulser.SecondaryAxis.ElementPitch
                : 0;
            double elementGap = GetElementGap(probe.Pulser.InspectionFrequency);
            probeInformations.ElementWidth = probe.Pulser.PrimaryAxis.ElementLength - elementGap;
            probeInformations.ElementElevation = isProbeDualWedge
                ? probe.Pulser.SecondaryAxis.ElementLength - elementGap
                : probe.Pulser.Elevation;
            probeInformations.Frequency = probe.Pulser.InspectionFrequency;
            var elements = new List<DelayCalculatorCLI.ElementPosition>();
            // For a dual wedge the receiver elements are appended after the pulser elements in the
            // same list, and UpdateActiveElements searches that list for both pulsers and
            // receivers.
            AddProbeElementsToList(probe.Pulser.Elements, elements);
            if (isProbeDualWedge)
                AddProbeElementsToList(probe.Receiver.Elements, elements);
            probeInformations.Elements = elements;
        }

        private static void AddProbeElementsToList(IReadOnlyList<IPhasedArrayElement> probeElements, ICollection<DelayCalculatorCLI.ElementPosition> elements)
        {
            foreach (IPhasedArrayElement element in probeElements)
            {
                elements.Add(new DelayCalculatorCLI.ElementPosition
                {
                    Number = (byte)element.Number,
                    PrimaryIndex = (byte)element.PrimaryIndex,
                    SecondaryIndex = (byte)element.SecondaryIndex
                });
            }
        }

        private static void SetWedgeInformation(DelayCalculatorCLI.InspectionSetup configInfo, IPhasedArrayProbe probe)
        {
            configInfo.WedgeInformations.IsProbeReversed =
                probe.Orientation == TransducerOrientation.Reverse;
            // A single wedge takes precedence over a dual wedge when both are present.
            if (probe.Wedge != null)
            {
                configInfo.WedgeInformations.Type = WedgeType.Classic;
                // && binds tighter than ||: the wedge is Contact when the model is "Contact", or
                // when both its height and its angle are about 0.
                if (probe.Wedge.Model.Equals("Contact") || Comparison.AreApproximatelyEqual(probe.Wedge.Height, 0) && Comparison.AreApproximatelyEqual(probe.Wedge.Angle, 0))
                {
                    configInfo.WedgeInformations.Type = WedgeType.Contact;
                }
                configInfo.WedgeInformations.LongitudinalVelocity = probe.Wedge.Velocity;
                configInfo.WedgeInformations.Angle = probe.Wedge.Angle;
                configInfo.WedgeInformations.PrimaryOffset = probe.Wedge.Offset.Primary;
                configInfo.WedgeInformations.SecondaryOffset = probe.Wedge.Offset.Secondary;
                configInfo.WedgeInformations.HeightOffset = probe.Wedge.Offset.Tertiary;
                configInfo.WedgeInformations.Length = probe.Wedge.Length;
                configInfo.WedgeInformations.Width = probe.Wedge.Width;
                configInfo.WedgeInformations.RoofAngle = 0;
                configInfo.WedgeInformations.SquintAngle = 0;
            }
            else if (probe.DualWedge != null)
            {
                configInfo.WedgeInformations.Type = WedgeType.Dual;
                if (probe.DualWedge.Model.Equals("Contact"))
                {
                    configInfo.WedgeInformations.Type = WedgeType.Contact;
                }
                configInfo.WedgeInformations.LongitudinalVelocity = probe.DualWedge.Velocity;
                configInfo.WedgeInformations.Angle = probe.DualWedge.Angle;
                configInfo.WedgeInformations.PrimaryOffset = probe.DualWedge.Offset.Primary;
                // Shifts the offset by half the wedge width: width 30 with offset 5 gives -10.
                configInfo.WedgeInformations.SecondaryOffset = -probe.DualWedge.Width/2 + probe.DualWedge.Offset.Secondary;
                configInfo.WedgeInformations.HeightOffset = probe.DualWedge.Offset.Tertiary;
                configInfo.WedgeInformations.Length = probe.DualWedge.Length;
                configInfo.WedgeInformations.Width = probe.DualWedge.Width;
                configInfo.WedgeInformations.RoofAngle = probe.DualWedge.RoofAngle;
                configInfo.WedgeInformations.SquintAngle = probe.DualWedge.SquintAngle;
            }
            else
            {
                throw new ArgumentException("Probe has no wedge");
            }

            // These run after either branch, so material properties always derive from whichever
            // wedge velocity was set; transverse attenuation is always 0.
            configInfo.WedgeInformations.TransverseVelocity = GetWedgeTransverseVelocity(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.Density = GetWedgeDensity(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.LongitudinalWaveAttenuationCoefficient =
                GetWedgeLongitudinalAttenuation(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.TransverseWaveAttenuationCoefficient = 0;
        }

        private static bool IsWedgeMaterialRexolite(double longitudinalVelocity)
        {
            // The material matches when the velocity is near the nominal value under the given
            // tolerance (250 for Rexolite, 50 for water and Aqualene, 200 for polyurethane); a
            // Rexolite wedge given as 2337 matches here.
            return Comparison.AreApproximatelyEqual(longitudinalVelocity,
                RexoliteLongitudinalSoundVelocity, 250);
        }

        private static bool IsWedgeMaterialWater(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity,
                WaterLongitudinalSoundVelocity, 50);
        }

        private static bool IsWedgeMaterialAqualene(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity,
                AqualeneLongitudinalSoundVelocity, 50);
        }

        private static bool IsWedgeMaterialPolyurethane(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity,
                PolyurethaneLongitudinalSoundVelocity, 200);
        }

        private static List<DelayCalculatorCLI.ElementPosition> GetActiveElements(IEnumerable<DelayCalculatorCLI.ElementPosition> elements,
            ICollection<uint> indicesActiveElements)
        {
            var activeElements = new List<DelayCalculatorCLI.ElementPosition>();
            foreach (var element in elements)
            {
                if (indicesActiveElements.Contains((uint)element.Number))
                {
                    activeElements.Add(element);
                }
            }
            return activeElements;
        }

        private static IEnumerable<WaveType> ChooseWaveTypesInReception(TfmInspectionTechnique technique, IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            // Outside tandem the echo returns along the transmission wave types; only tandem uses
            // the separate reception list.
            return technique != TfmInspectionTechnique.Tandem ? waveTypesInTransmission : waveTypesInReception;
        }

        public DelayCalculatorCLI.RayInformation GetRayInformationInReception(TfmInspectionTechnique technique, IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            var waveTypes = ChooseWaveTypesInReception(technique, waveTypesInReception, waveTypesInTransmission);
            return GetRayInformation(waveTypes, TfmCalculatorParameters.TfmSetup);
        }

        private static DelayCalculatorCLI.RayInformation GetRayInformation(IEnumerable<WaveType> waveTypes, DelayCalculatorCLI.InspectionSetup configInfo)
        {
            var rayInformation = new DelayCalculatorCLI.RayInformation();
            // A non-contact wedge adds a leading longitudinal leg in the wedge, crossed into the
            // part as a transmitted wave.
            if (configInfo.WedgeInformations.Type != WedgeType.Contact)
            {
                rayInformation.ModesPropagation.Add(DelayCalculatorCLI.ModePropagation.Longitudinal);
                rayInformation.BehaviorsAtInterfaces.Add(DelayCalculatorCLI.BehaviorAtInterface.TransmittedWave);
            }
            foreach (var waveType in waveTypes)
            {
                if (waveType == WaveType.Longitudinal)
                {
                    rayInformation.ModesPropagation.Add(DelayCalculatorCLI.ModePropagation.Longitudinal);
                }
                else if (waveType == WaveType.Shear)
                {
                    rayInformation.ModesPropagation.Add(DelayCalculatorCLI.ModePropagation.Transverse);
                }

                // Each wave type adds one refracted interface, including types other than
                // longitudinal or shear, which add no mode.
                rayInformation.BehaviorsAtInterfaces.Add(DelayCalculatorCLI.BehaviorAtInterface.RefractedWave);
            }
            // Drops the extra trailing interface so interfaces sit between legs: a non-contact
            // wedge with [Longitudinal] gives modes [L, L] and behaviours [Transmitted].
            rayInformation.BehaviorsAtInterfaces.RemoveAt(rayInformation.BehaviorsAtInterfaces.Count - 1);
            return rayInformation;
        }

        internal static class Factory
        {
            /// <summary>
            /// Static, so the switch affects every later Create call in the process.
            /// </summary>
            private static bool _disableCalculatorServices;

            public static void DisableCalculatorServices(bool disableCalculatorServices)
            {
                _disableCalculatorServices = disableCalculatorServices;
            }

            /// <summary>
            /// Priority: disabled, then axial pipe, then circumferential cylinder (only with the
            /// debug option on), then the parallel updater as default.
            /// </summary>
            public static ITfmCalculatorUpdater Create(ISpecimen specimen)
            {
                if (_disableCalculatorServices)
                {
                    return new NullTfmCalculatorUpdater();
                }

                if (Specimen.Specimen.IsAxialPipe(specimen))
                {
                    return new TfmCalculatorCodUpdater();
                }
                if (DebugOptions.SupportTfmDlaDma && Specimen.Specimen.IsCircumferentialCylinder(specimen))
                {
                    return new TfmCalculatorAodUpdater();
                }
                return new TfmCalculatorParallelUpdater();
            }

            /// <summary>
            /// Same priority as the other overload, but an updater of the right type is returned
            /// unchanged; otherwise the new one is built from the current one.
            /// </summary>
            public static ITfmCalculatorUpdater Create(ISpecimen specimen, ITfmCalculatorUpdater currentUpdater)
            {
                if (_disableCalculatorServices)
                {
                    if (currentUpdater is NullTfmCalculatorUpdater) return currentUpdater;
                    return new NullTfmCalculatorUpdater();
                }

                if (Specimen.Specimen.IsAxialPipe(specimen))
                {
                    if (currentUpdater is TfmCalculatorCodUpdater) return currentUpdater;
                    return new TfmCalculatorCodUpdater(currentUpdater);
                }
                if (DebugOptions.SupportTfmDlaDma && Specimen.Specimen.IsCircumferentialCylinder(specimen))
                {
                    if (currentUpdater is TfmCalculatorAodUpdater) return currentUpdater;
                    return new TfmCalculatorAodUpdater(currentUpdater);
                }
                if (currentUpdater is TfmCalculatorParallelUpdater) return currentUpdater;
                return new TfmCalculatorParallelUpdater(currentUpdater);
            }
        }
    }
}
