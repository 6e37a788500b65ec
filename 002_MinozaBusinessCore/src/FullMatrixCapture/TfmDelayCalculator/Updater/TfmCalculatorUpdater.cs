/*
 * Fills the parameter objects of the TFM delay calculator from the specimen, the probe and its
 * wedge, the active elements, the wave modes and the virtual source aperture firing law;
 * subclasses provide the parameter object and the grid setup. UpdateConfigurationInformation
 * writes the specimen, probe and wedge data in that order, and the element list it builds is what
 * UpdateActiveElements later filters. Wedge density, shear velocity and attenuation are not read
 * from the wedge: they are inferred by matching its longitudinal velocity against a small table of
 * known materials. The nested Factory picks the concrete updater for the specimen's geometry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BaseUtil.Net.Unit;
using BaseUtil.Net.Value;
using DelayCalculatorCLI;
using ProbeType = DelayCalculatorCLI.ProbeType;
using Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater;
using BaseUtil.Net.Math;
using Minoza.BusinessCore.FullMatrixCapture.VsaFiringLaw;
using Minoza.BusinessCore.PhasedArray;
using Minoza.BusinessCore.Specimen;
using IVelocity = Minoza.BusinessCore.Specimen.IVelocity;
using ISpecimen = Minoza.BusinessCore.Specimen.ISpecimen;
using Minoza.Model.Probe;
using Minoza.Model.Specimen;
using Minoza.Model.Inspection;
using InspectionTechnique = Minoza.Model.Inspection.InspectionTechnique;
using Minoza.Model.UltrasoundTechnology;
using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;
using WaveType = Minoza.Model.UltrasoundTechnology.WaveType;
namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.Updater
{
    /// <summary>
    /// Contains baseline <see cref="GridInformation" /> and <see cref="WedgeInformation" />
    /// parameters for various cases of TFM inspection.
    /// </summary>
    internal abstract class TfmCalculatorUpdater : ITfmCalculatorUpdater
    {
        #region Static constants

        /// <summary>
        /// Each group of four constants describes one wedge material; the longitudinal velocity is
        /// the key used to recognise that material, and the other three values are copied into the
        /// wedge information when it matches.
        /// </summary>
        protected const double WaterDensity = 1.0;
        protected const double WaterTransverseSoundVelocity = 0.0; // 0 [m/s]
        protected const double WaterLongitudinalSoundVelocity = 1480.0;
        protected const double WaterLongitudinalAttenuationCoefficient = 0.01;

        protected const double RexoliteDensity = 1.05;
        protected const double RexoliteTransverseSoundVelocity = 1160.0;
        protected const double RexoliteLongitudinalSoundVelocity = 2330.0;
        protected const double RexoliteLongitudinalAttenuationCoefficient = 0.4;

        protected const double AqualeneDensity = 0.92;
        protected const double AqualeneTransverseSoundVelocity = 800.0;
        protected const double AqualeneLongitudinalSoundVelocity = 1615.0;
        protected const double AqualeneLongitudinalAttenuationCoefficient = 0.6;

        protected const double PolyurethaneDensity = 1.1;
        protected const double PolyurethaneTransverseSoundVelocity = 670.0;
        protected const double PolyurethaneLongitudinalSoundVelocity = 1220.0;
        protected const double PolyurethaneLongitudinalAttenuationCoefficient = 11.0;

        /// <summary>
        /// Gain-map grid spacing, in meters.
        /// </summary>
        protected const double Resolution = 0.002;

        /// <summary>
        /// One millimeter, in meters.
        /// </summary>
        protected const double Millimeter = 0.001;
        #endregion
        #region ITfmCalculatorUpdater
        /// <summary>
        /// The TFM calculator parameters.
        /// </summary>
        public abstract TfmCalculatorParametersBase TfmCalculatorParameters { get; }

        /// <summary>
        /// For updating the grid information
        /// </summary>
        public abstract void UpdateGridInformationForDelays(IBoundedValue<double> indexOffset, ISpecimen specimen,
            ITotalFocusingMethodComputationZone computationZone);

        /// <summary>
        /// For updating the grid information
        /// </summary>
        public abstract void UpdateGridInformationForAim(ISpecimen specimen, IPhasedArrayProbe probe);
        
        /// <summary>
        /// Get the complete TFM setup
        /// </summary>
        public TfmSetup GetTfmSetup()
        {
            // Returns the setup held by the subclass's parameter object.
            return TfmCalculatorParameters.TfmSetup;
        }

        /// <summary>
        /// Set the velocity (note: This is not for phantom echo in axial pipe)
        /// </summary>
        public void SetLongitudinalVelocityInCalculatorParameters(double longitudinalVelocity)
        {
            // Writes the same value to the TFM setup and to the virtual source aperture
            // parameters, so both stay consistent for a longitudinal-wave inspection.
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.LongitudinalVelocity = longitudinalVelocity;
            TfmCalculatorParameters.VsaParameters.SpecimenVelocity = longitudinalVelocity;
        }

        /// <summary>
        /// Set the shear wave velocity (note: This is not for phantom echo in axial pipe)
        /// </summary>
        public void SetShearVelocityInCalculatorParameters(double shearVelocity)
        {
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.TransverseVelocity = shearVelocity;
            // This sets the same VSA SpecimenVelocity that the longitudinal setter sets, so
            // whichever of the two setters runs last decides the VSA velocity.
            TfmCalculatorParameters.VsaParameters.SpecimenVelocity = shearVelocity;
        }

        /// <summary>
        /// Allows to overrides the specimen attenuation coefficients defined in the specimen
        /// </summary>
        public void OverrideMaterialAttenuationCoefficients(double longitudinalWaveAttenuationCoefficient,
            double shearWaveAttenuationCoefficient)
        {
            // Storing the overrides makes later calls to SetSpecimenInformations reuse these
            // values instead of the material's coefficients.
            LongitudinalWaveAttenuationCoefficientOverride = longitudinalWaveAttenuationCoefficient;
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.LongitudinalWaveAttenuationCoefficient = longitudinalWaveAttenuationCoefficient;
            ShearWaveAttenuationCoefficientOverride = shearWaveAttenuationCoefficient;
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.TransverseWaveAttenuationCoefficient = shearWaveAttenuationCoefficient;
        }

        /// <summary>
        /// Restores the the specimen attenuation coefficients defined in the specimen
        /// </summary>
        public void RestoreMaterialAttenuationCoefficients(ISpecimen specimen)
        {
            var materialSpecimen = specimen.GetPart().MaterialClass;
            // Clearing the overrides to null makes SetSpecimenInformations fall back to the
            // material's coefficients again, and those values are written to the setup right away
            // too.
            LongitudinalWaveAttenuationCoefficientOverride = null;
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.LongitudinalWaveAttenuationCoefficient = materialSpecimen.LongitudinalWaveAttenuationCoefficient.Value;
            ShearWaveAttenuationCoefficientOverride = null;
            TfmCalculatorParameters.TfmSetup.SpecimenInformations.TransverseWaveAttenuationCoefficient = materialSpecimen.ShearWaveAttenuationCoefficient.Value;
        }

        /// <summary>
        /// Sets the active pulser and receiver elements among the probe elements.
        /// </summary>
        public void UpdateActiveElements(IEnumerable<uint> pulsers, IEnumerable<uint> receivers)
        {
            // HashSets remove duplicate indices and make the lookups in GetActiveElements quick;
            // indices that match no element number are ignored.
            var pulsersHashset = new HashSet<uint>(pulsers);
            // Filters the element list built by SetProbeInformations, so
            // UpdateConfigurationInformation has to run first or this filter sees an outdated or
            // empty list.
            var pulserActiveElements = GetActiveElements(TfmCalculatorParameters.TfmSetup.ProbeInformations.Elements, pulsersHashset);
            var receiversHashset = new HashSet<uint>(receivers);
            var receiverActiveElements = GetActiveElements(TfmCalculatorParameters.TfmSetup.ProbeInformations.Elements, receiversHashset);
            TfmCalculatorParameters.PairActiveElements = new PairActiveElements(pulserActiveElements, receiverActiveElements);
        }

        /// <summary>
        /// Update the ray information using the technique, wave in transmission of the setup and wave in reception of the setup.
        /// </summary>
        public void UpdateRayInformation(InspectionTechnique technique, IEnumerable<WaveType> waveTypesInReception,
            IEnumerable<WaveType> waveTypesInTransmission)
        {
            // The first ray always follows the transmission wave types.
            var pulseCatchRayInformation = GetRayInformation(waveTypesInTransmission, TfmCalculatorParameters.TfmSetup);
            // The second ray uses the reception wave types only for a tandem technique; otherwise
            // it uses the transmission wave types again.
            var pePulseRayInformation = GetRayInformationInReception(technique, waveTypesInReception, waveTypesInTransmission);
            TfmCalculatorParameters.PairRayInfo = new PairRayInformation(pulseCatchRayInformation, pePulseRayInformation);
        }

        /// <summary>
        /// Setup configuration information about the probe and the specimen.
        ///
        /// Some information will only be useful for specific scenario.
        ///
        /// Please refer to Calculator API for more information about each one of those informations.
        /// </summary>
        public void UpdateConfigurationInformation(ISpecimen specimen, IPhasedArrayProbe probe,
            IDictionary<WaveType, IVelocity> velocities)
        {
            var configInfo = TfmCalculatorParameters.TfmSetup;
            // The order matters: SetWedgeInformation sets the wedge type, and GetRayInformation
            // later reads it to decide whether to add a wedge leg.
            SetSpecimenInformations(configInfo, specimen, velocities);
            SetProbeInformations(configInfo, probe);
            SetWedgeInformation(configInfo, probe);
            // When the probe has no wedge, the VSA wedge velocity becomes 0.0.
            TfmCalculatorParameters.VsaParameters.WedgeVelocity = probe.Wedge?.Velocity ?? 0.0;
        }

        /// <summary>
        /// Set the virtual source aperture as well as various other parameters
        /// </summary>
        public void UpdateVirtualSourceApertureSetup(VsaFiringLaw.VsaFiringLaw vsaFiringLaw,
            IReadOnlyList<uint> pulsers, double specimenVelocity)
        {
            var vsaSetup = TfmCalculatorParameters.VsaParameters;
            vsaSetup.AngleStart = vsaFiringLaw.AngleStart;
            vsaSetup.AngleStop = vsaFiringLaw.AngleStop;
            vsaSetup.AngleStep = vsaFiringLaw.AngleStep;
            vsaSetup.BeamQuantity = (uint) vsaFiringLaw.BeamQuantity;
            // The pulser list is taken as a contiguous run starting at its first entry. An empty
            // list makes First throw InvalidOperationException.
            vsaSetup.FirstElementID = (byte) pulsers.First();
            // Element ID and count are cast to byte, so values above 255 do not fit.
            vsaSetup.NumberOfActiveElements = (byte) pulsers.Count;
            vsaSetup.SpecimenVelocity = specimenVelocity;
        }

        /// <summary>
        /// Set the TFM capture type
        /// </summary>
        public void UpdateMatrixCaptureType(MatrixCaptureType matrixCaptureType)
        {
            TfmCalculatorParameters.MatrixCaptureType = matrixCaptureType;
        }

        #endregion
        /// <summary>
        /// Fills density, velocities and attenuation for the specimen. The dictionary must hold a
        /// longitudinal velocity, because the indexer is used for it, while a missing shear
        /// velocity gives a transverse velocity of 0.0. Attenuation overrides take priority over
        /// the material values when they are not null.
        /// </summary>
        protected virtual void SetSpecimenInformations(TfmSetup configInfo, ISpecimen specimen,
            IDictionary<WaveType, IVelocity> velocities)
        {
            var specimenMaterial = specimen.GetPart().MaterialClass;
            configInfo.SpecimenInformations.Density = specimenMaterial.Density.Value;
            configInfo.SpecimenInformations.LongitudinalVelocity = velocities[WaveType.Longitudinal].TotalVelocity.Value;
            if(velocities.TryGetValue(WaveType.Shear,out var shearWaveVelocity))
            {
                configInfo.SpecimenInformations.TransverseVelocity = shearWaveVelocity.TotalVelocity.Value;
            }
            else
            {
                configInfo.SpecimenInformations.TransverseVelocity = 0.0;
            }
            configInfo.SpecimenInformations.LongitudinalWaveAttenuationCoefficient = LongitudinalWaveAttenuationCoefficientOverride ?? specimenMaterial.LongitudinalWaveAttenuationCoefficient.Value;
            configInfo.SpecimenInformations.TransverseWaveAttenuationCoefficient = ShearWaveAttenuationCoefficientOverride ?? specimenMaterial.ShearWaveAttenuationCoefficient.Value;
        }
       
        /// <summary>
        /// Returns the outer diameter in meters. Plates get double.MaxValue, which stands for a
        /// flat surface; pipes and curved plates use twice the outer radius, and bars use twice the
        /// radius (for example, a radius of 0.05 m gives 0.1). Any other part type throws.
        /// </summary>
        protected static double GetSpecimenOuterDiameter(ISpecimen specimen)
        {
            switch (specimen.PartType.Value)
            {
                case PartType.Plate:
                    return double.MaxValue;
                case PartType.Pipe:
                case PartType.CurvedPlate:
                    return specimen.Pipe.OuterRadius.ValueIn(UnitType.Meter) * 2.0;
                case PartType.Bar:
                    return specimen.Bar.Radius.ValueIn(UnitType.Meter) * 2.0;
                default:
                    throw new NotSupportedException("This type of specimen is not supported in TFM.");
            }
        }
        
        /// <summary>
        /// Lower grid bound relative to the wedge length: a zero-angle wedge of length 0.04 gives
        /// -0.06, and an angled wedge of the same length gives -0.04.
        /// </summary>
        protected static double GetGridInfoMinIndex(TfmSetup configInfo)
        {
            return Comparison.AreApproximatelyEqual(configInfo.WedgeInformations.Angle, 0) ? -1.5 * configInfo.WedgeInformations.Length : -configInfo.WedgeInformations.Length;
        }

        protected static double GetGridInfoMaxIndex(double minIndex, TfmSetup configInfo)
        {
            // The grid always spans twice the wedge length, so in the example above the upper
            // bound is 0.02 for a zero-angle wedge or 0.04 for an angled one.
            return minIndex + 2.0 * configInfo.WedgeInformations.Length;
        }
        
        protected static ProbeType ToCalculatorProbeType(ProbeConfigurationType probeConfigurationType)
        {
            switch (probeConfigurationType)
            {
                case ProbeConfigurationType.DualLinearArray:
                    // A dual linear array is mapped to the calculator's SingleMatrix type, a
                    // single linear array to Linear, and a dual matrix array to Matrix; any other
                    // configuration throws.
                    return ProbeType.SingleMatrix;
                case ProbeConfigurationType.SingleLinearArray:
                {
                    return ProbeType.Linear;
                }
                case ProbeConfigurationType.DualMatrixArray:
                {
                    return ProbeType.Matrix;
                }
                default:
                    throw new NotSupportedException("This type of probe is not supported in TFM.");
            }
        }

        private static double GetElementGap(double frequency)
        {
            // The gap subtracted from each element's length is 0.00008 below a frequency of
            // 10000000 and 0.00004 at or above it.
            return frequency < 10000000.0 ? 0.00008 : 0.00004;
        }
        /// <summary>
        /// The four material checks run in a fixed order and the first match wins; when no material
        /// matches, the shear velocity is 0.0.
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

            return IsWedgeMaterialPolyurethane(longitudinalVelocity) ? PolyurethaneTransverseSoundVelocity : 0.0;
        }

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

            // When no material matches, the density is 1.0.
            return IsWedgeMaterialPolyurethane(longitudinalVelocity) ? PolyurethaneDensity : 1.0;
        }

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

            // When no material matches, the attenuation falls back to the water value.
            return WaterLongitudinalAttenuationCoefficient;
        }

        private static void SetProbeInformations(TfmSetup configInfo, IPhasedArrayProbe probe)
        {
            var probeInfo = configInfo.ProbeInformations;
            probeInfo.Type = ToCalculatorProbeType(probe.ProbeConfigurationType);

            // A dual wedge makes the probe two-dimensional: the secondary axis is then read from
            // the probe, while a single wedge gives one element and zero spacing on that axis.
            var isProbe2D = probe.Wedge.IsDual;
            probeInfo.ElementQuantityOnPrimaryAxis = (byte)probe.Pulser.PrimaryAxis.ElementQuantity;
            probeInfo.ElementQuantityOnSecondaryAxis = isProbe2D
                ? (byte)probe.Pulser.SecondaryAxis.ElementQuantity
                : (byte)1;
            probeInfo.SpacingOnPrimaryAxis = probe.Pulser.PrimaryAxis.ElementPitch;
            probeInfo.SpacingOnSecondaryAxis = isProbe2D ? probe.Pulser.SecondaryAxis.ElementPitch : 0.0;

            var elementGap = GetElementGap(probe.Pulser.InspectionFrequency);
            // Example: an element length of 0.0006 at a frequency of 5000000 gives a width of
            // 0.0006 - 0.00008 = 0.00052.
            probeInfo.ElementWidth = probe.Pulser.PrimaryAxis.ElementLength - elementGap;
            probeInfo.ElementElevation = isProbe2D
                ? probe.Pulser.SecondaryAxis.ElementLength - elementGap
                : probe.Pulser.Elevation;
            probeInfo.Frequency = probe.Pulser.InspectionFrequency;

            var elements = new List<ElementPosition>();

            AddProbeElementsToList(probe.Pulser.Elements, elements);

            if (isProbe2D)
            {
                // Receiver elements are appended after the pulser elements, so the pulser elements
                // always come first in the list.
                AddProbeElementsToList(probe.Receiver.Elements, elements);
            }

            probeInfo.Elements = elements;
        }

        private static void AddProbeElementsToList(IReadOnlyList<IPhasedArrayElement> probeElements,
            ICollection<ElementPosition> elements)
        {
            foreach (var element in probeElements)
            {
                // Number and indices are cast to byte, so values above 255 do not fit.
                elements.Add(new ElementPosition
                {
                    Number = (byte) element.Number,
                    PrimaryIndex = (byte) element.PrimaryIndex,
                    SecondaryIndex = (byte) element.SecondaryIndex
                });
            }
        }

        private static void SetWedgeInformation(TfmSetup configInfo, IPhasedArrayProbe probe)
        {
            configInfo.WedgeInformations.IsProbeReversed = (probe.Orientation == TransducerOrientation.Reverse);

            if (probe.Wedge is IPhasedArraySingleWedge probeSingleWedge)
            {
                configInfo.WedgeInformations.Type = WedgeType.Wedge;
                // A single wedge counts as contact when its model is "Contact", or when both its
                // height and its angle are about zero; && binds tighter than ||, so the height and
                // angle tests go together.
                if (probeSingleWedge.Model.Equals("Contact") ||
                    Comparison.AreApproximatelyEqual(probeSingleWedge.Height, 0) &&
                    Comparison.AreApproximatelyEqual(probeSingleWedge.Angle, 0))
                {
                    configInfo.WedgeInformations.Type = WedgeType.Contact;
                }

                configInfo.WedgeInformations.LongitudinalVelocity = probeSingleWedge.Velocity;
                configInfo.WedgeInformations.Angle = probeSingleWedge.Angle;
                configInfo.WedgeInformations.PrimaryOffset = probeSingleWedge.Offset.Primary;
                configInfo.WedgeInformations.SecondaryOffset = probeSingleWedge.Offset.Secondary;
                configInfo.WedgeInformations.HeightOffset = probeSingleWedge.Offset.Tertiary;
                configInfo.WedgeInformations.Length = probeSingleWedge.Length;
                configInfo.WedgeInformations.Width = probeSingleWedge.Width;
                // A single wedge has no roof or squint angle, so both are set to zero.
                configInfo.WedgeInformations.RoofAngle = 0.0;
                configInfo.WedgeInformations.SquintAngle = 0.0;
            }
            else if (probe.Wedge is IPhasedArrayDualWedge probeDualWedge)
            {
                configInfo.WedgeInformations.Type = WedgeType.DualWedge;
                if (probeDualWedge.Model.Equals("Contact"))
                {
                    configInfo.WedgeInformations.Type = WedgeType.Contact;
                }

                configInfo.WedgeInformations.LongitudinalVelocity = probeDualWedge.Velocity;
                configInfo.WedgeInformations.Angle = probeDualWedge.Angle;
                configInfo.WedgeInformations.PrimaryOffset = probeDualWedge.Offset.Primary;
                configInfo.WedgeInformations.SecondaryOffset =
                    -probeDualWedge.Width / 2.0 + probeDualWedge.Offset.Secondary;
                configInfo.WedgeInformations.HeightOffset = probeDualWedge.Offset.Tertiary;
                configInfo.WedgeInformations.Length = probeDualWedge.Length;
                configInfo.WedgeInformations.Width = probeDualWedge.Width;
                configInfo.WedgeInformations.RoofAngle = probeDualWedge.RoofAngle;
                configInfo.WedgeInformations.SquintAngle = probeDualWedge.SquintAngle;
            }
            else
            {
                // A wedge that is neither single nor dual is rejected here.
                throw new ArgumentException("Probe has no wedge");
            }

            // These values are derived from the wedge's longitudinal velocity, so the velocity
            // must be set above before these lines run.
            configInfo.WedgeInformations.TransverseVelocity = GetWedgeTransverseVelocity(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.Density = GetWedgeDensity(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.LongitudinalWaveAttenuationCoefficient = GetWedgeLongitudinalAttenuation(configInfo.WedgeInformations.LongitudinalVelocity);
            configInfo.WedgeInformations.TransverseWaveAttenuationCoefficient = 0.0;
        }

        private static bool IsWedgeMaterialRexolite(double longitudinalVelocity)
        {
            // Matches a velocity within a tolerance of 250.0 around the Rexolite longitudinal
            // velocity; the other materials use tolerances of 50.0, 50.0 and 200.0.
            return Comparison.AreApproximatelyEqual(longitudinalVelocity, RexoliteLongitudinalSoundVelocity, 250.0);
        }

        private static bool IsWedgeMaterialWater(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity, WaterLongitudinalSoundVelocity, 50.0);
        }

        private static bool IsWedgeMaterialAqualene(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity, AqualeneLongitudinalSoundVelocity, 50.0);
        }

        private static bool IsWedgeMaterialPolyurethane(double longitudinalVelocity)
        {
            return Comparison.AreApproximatelyEqual(longitudinalVelocity, PolyurethaneLongitudinalSoundVelocity, 200.0);
        }

        private static List<ElementPosition> GetActiveElements(IEnumerable<ElementPosition> elements,
            ICollection<uint> indicesActiveElements)
        {
            // Keeps the order of the full element list, not the order of the requested indices.
            var activeElements = new List<ElementPosition>();
            foreach (var item in elements)
            {
                if (indicesActiveElements.Contains((uint) item.Number))
                {
                    activeElements.Add(item);
                }
            }

            return activeElements;
        }

        private static IEnumerable<WaveType> ChooseWaveTypesInReception(InspectionTechnique technique,
            IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            // Only the tandem technique receives with its own wave types; every other technique
            // reuses the transmission wave types.
            return technique == InspectionTechnique.Tandem ? waveTypesInReception : waveTypesInTransmission;
        }

        /// <summary>
        /// Provides details about Ray information in reception
        /// </summary>
        public RayInformation GetRayInformationInReception(InspectionTechnique technique,
            IEnumerable<WaveType> waveTypesInReception, IEnumerable<WaveType> waveTypesInTransmission)
        {
            return GetRayInformation(ChooseWaveTypesInReception(technique, waveTypesInReception, waveTypesInTransmission),
                TfmCalculatorParameters.TfmSetup);
        }

        /// <summary>
        /// Provide details about the rays information.  Each ordered entry of the ModesPropagation
        /// and BehaviorsAtInterfaces form an interface between the  wedge and the specimen, or
        /// between two layers (e.g. butter-paint-specimen).
        /// </summary>
        private static RayInformation GetRayInformation(IEnumerable<WaveType> waveTypes, TfmSetup configInfo)
        {
            var rayInformation = new RayInformation();
            // A non-contact wedge adds a leading longitudinal leg through the wedge, with Stop as
            // its interface behaviour.
            if (configInfo.WedgeInformations.Type != WedgeType.Contact)
            {
                rayInformation.ModesPropagation.Add(ModePropagation.Mode1);
                rayInformation.BehaviorsAtInterfaces.Add(BehaviorAtInterface.Stop);
            }

            // Each wave type adds a Pass behaviour; Longitudinal adds Mode1, Shear adds Mode2, and
            // any other type adds no mode.
            foreach (var waveType in waveTypes)
            {
                if (waveType == WaveType.Longitudinal)
                {
                    rayInformation.ModesPropagation.Add(ModePropagation.Mode1);
                }
                else if (waveType == WaveType.Shear)
                {
                    rayInformation.ModesPropagation.Add(ModePropagation.Mode2);
                }
                rayInformation.BehaviorsAtInterfaces.Add(BehaviorAtInterface.Pass);
            }

            // Removing the last Pass leaves one behaviour fewer than there are modes: a
            // non-contact wedge with [Longitudinal] gives modes [Mode1, Mode1] and behaviours
            // [Stop]. This means the list must hold at least one entry here.
            rayInformation.BehaviorsAtInterfaces.RemoveAt(rayInformation.BehaviorsAtInterfaces.Count - 1);
            return rayInformation;
        }

        /// <summary>
        /// Both overrides start at 0 rather than null, so until
        /// RestoreMaterialAttenuationCoefficients or OverrideMaterialAttenuationCoefficients runs,
        /// SetSpecimenInformations writes 0 and not the material coefficient.
        /// </summary>
        protected double? LongitudinalWaveAttenuationCoefficientOverride { get; private set; } = 0;


        protected double? ShearWaveAttenuationCoefficientOverride { get; private set; } = 0;

        internal static class Factory
        {
            /// <summary>
            /// This static flag is shared by every caller of the factory and stays set until it is
            /// changed.
            /// </summary>
            static bool _disableCalculatorServices;

            public static void DisableCalculatorServices(bool disableCalculatorServices)
            {
                _disableCalculatorServices = disableCalculatorServices;
            }

            public static ITfmCalculatorUpdater Create(ISpecimen specimen)
            {
                if (_disableCalculatorServices)
                {
                    return new NullTfmCalculatorUpdater();
                }

                // An axial pipe is tested before a circumferential cylinder, so a specimen that
                // satisfies both gets the Cod updater; any other specimen gets the parallel
                // updater.
                if (specimen.IsAxialPipe())
                {
                    return new TfmCalculatorCodUpdater();
                }

                if (specimen.IsCircumferentialCylinder())
                {
                    return new TfmCalculatorAodUpdater();
                }

                return new TfmCalculatorParallelUpdater();
            }

            public static ITfmCalculatorUpdater Create(ISpecimen specimen, ITfmCalculatorUpdater currentUpdater)
            {
                if (_disableCalculatorServices)
                {
                    // The current updater is returned as is when it already has the right type;
                    // otherwise a new updater of that type is built from it.
                    return currentUpdater is NullTfmCalculatorUpdater
                        ? currentUpdater
                        : new NullTfmCalculatorUpdater();
                }

                if (specimen.IsAxialPipe())
                {
                    return currentUpdater is TfmCalculatorCodUpdater
                        ? currentUpdater
                        : new TfmCalculatorCodUpdater(currentUpdater);
                }

                if (specimen.IsCircumferentialCylinder())
                {
                    return currentUpdater is TfmCalculatorAodUpdater
                        ? currentUpdater
                        : new TfmCalculatorAodUpdater(currentUpdater);
                }

                return currentUpdater is TfmCalculatorParallelUpdater
                    ? currentUpdater
                    : new TfmCalculatorParallelUpdater(currentUpdater);
            }
        }
    }
}
