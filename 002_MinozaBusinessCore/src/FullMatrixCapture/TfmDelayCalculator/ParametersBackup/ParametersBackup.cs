/*
 * Takes value snapshots of the total focusing method delay calculator's parameters so that two
 * snapshots can be compared for equality. A factory reads the context group's CalculatorParameters
 * when CreateBackup is called and builds a TFMCalculatorParametersBackup. That backup copies
 * specimen, probe, wedge, grid, ray, active-element and aperture settings into nested readonly
 * structs, turning enums into int values and collections into new arrays. The null factory returns
 * null instead, so holders of the interface must accept a missing backup. Equality is field by
 * field, and for arrays element by element in order, while hash codes are sums of the parts.
 */
namespace Minoza.BusinessCore.FullMatrixCapture.TfmDelayCalculator.ParametersBackup
{
    using System.Linq;
    using Minoza.BusinessCore.FullMatrixCapture.Tfm;
    using Minoza.Model.UltrasoundTechnology.TotalFocusingMethod;

    /// <summary>
    /// Has no members, so a holder can only compare or hash a backup through object's Equals and
    /// GetHashCode, which the struct overrides.
    /// </summary>
    internal interface ITFMCalculatorParametersBackup
    {
    }

    internal interface ITFMCalculatorParametersBackupFactory
    {
        ITFMCalculatorParametersBackup CreateBackup();
    }

    /// <summary>
    /// Factory variant that never takes a snapshot: CreateBackup always returns null.
    /// </summary>
    internal class NullCalculatorParametersBackupFactory : ITFMCalculatorParametersBackupFactory
    {
        public ITFMCalculatorParametersBackup CreateBackup()
        {
            return null;
        }
    }

    internal class TFMCalculatorParametersBackupFactory : ITFMCalculatorParametersBackupFactory
    {
        /// <summary>
        /// The group is kept rather than its parameters, so each CreateBackup call reads
        /// CalculatorParameters as they are at that moment.
        /// </summary>
        private readonly TotalFocusingMethodContextGroup _contextGroup;

        public TFMCalculatorParametersBackupFactory(TotalFocusingMethodContextGroup tfmContextGroup)
        {
            _contextGroup = tfmContextGroup;
        }

        public ITFMCalculatorParametersBackup CreateBackup()
        {
            return new TFMCalculatorParametersBackup(_contextGroup.CalculatorParameters);
        }
    }

    /// <summary>
    /// Equal only when every nested backup and the capture type match. Since this is a struct, a
    /// boxed backup is compared by value, not by reference.
    /// </summary>
    internal readonly struct TFMCalculatorParametersBackup : ITFMCalculatorParametersBackup
    {
        public SpecimenInfoBackup SpecimenInfo { get; }

        public ProbeInfoBackup ProbeInfo { get; }

        public WedgeInfoBackup WedgeInfo { get; }

        public InfoForDelaysBackup InfoForDelays { get; }

        public PairRayInformationBackup PairRayInfo { get; }

        public PairActiveElementsBackup PairActiveElements { get; }

        public VirtualSourceApertureSetupBackup VirtualSourceApertureSetup { get; }

        public MatrixCaptureType MatrixCaptureType { get; }

        /// <summary>
        /// Reads the setup's specimen, probe and wedge information, the delay grid, the ray
        /// information, the active elements and VsaParameters. InfoForDelaysBackup throws
        /// ArgumentException for an unsupported grid type, so construction can fail there.
        /// </summary>
        public TFMCalculatorParametersBackup(TfmCalculatorParametersBase calculatorParams)
        {
            SpecimenInfo = new SpecimenInfoBackup(calculatorParams.TfmSetup.SpecimenInformations);
            ProbeInfo = new ProbeInfoBackup(calculatorParams.TfmSetup.ProbeInformations);
            WedgeInfo = new WedgeInfoBackup(calculatorParams.TfmSetup.WedgeInformations);
            InfoForDelays = new InfoForDelaysBackup(calculatorParams.GridInfoForDelays);
            PairRayInfo = new PairRayInformationBackup(calculatorParams.PairRayInfo);
            PairActiveElements = new PairActiveElementsBackup(calculatorParams.PairActiveElements);
            VirtualSourceApertureSetup = new VirtualSourceApertureSetupBackup(calculatorParams.VsaParameters);
            MatrixCaptureType = calculatorParams.MatrixCaptureType;
        }

        public override bool Equals(object obj)
        {
            // Any other type is unequal, and so is null, because the is test fails for null.
            if (!(obj is TFMCalculatorParametersBackup))
            {
                return false;
            }

            TFMCalculatorParametersBackup otherObj = (TFMCalculatorParametersBackup)obj;
            return AreAttributesEqual(otherObj);
        }

        /// <summary>
        /// Nested backups without their own Equals override (specimen, wedge and grid) fall back to
        /// the default struct equality, which compares all their fields.
        /// </summary>
        private bool AreAttributesEqual(TFMCalculatorParametersBackup otherObj)
        {
            return
                SpecimenInfo.Equals(otherObj.SpecimenInfo) &&
                ProbeInfo.Equals(otherObj.ProbeInfo) &&
                WedgeInfo.Equals(otherObj.WedgeInfo) &&
                InfoForDelays.Equals(otherObj.InfoForDelays) &&
                PairRayInfo.Equals(otherObj.PairRayInfo) &&
                PairActiveElements.Equals(otherObj.PairActiveElements) &&
                VirtualSourceApertureSetup.Equals(otherObj.VirtualSourceApertureSetup) &&
                MatrixCaptureType == otherObj.MatrixCaptureType;
        }

        /// <summary>
        /// Sums the parts' hashes, so equal backups, whose parts are all equal, get equal hashes;
        /// different backups may still share a sum.
        /// </summary>
        public override int GetHashCode()
        {
            return
                SpecimenInfo.GetHashCode() +
                ProbeInfo.GetHashCode() +
                WedgeInfo.GetHashCode() +
                InfoForDelays.GetHashCode() +
                PairRayInfo.GetHashCode() +
                PairActiveElements.GetHashCode() +
                VirtualSourceApertureSetup.GetHashCode() +
                MatrixCaptureType.GetHashCode();
        }
    }

    /// <summary>
    /// Has no Equals override, so the default struct equality compares all eleven fields, with
    /// Orientation and Type held as the int values of their enums.
    /// </summary>
    internal readonly struct SpecimenInfoBackup
    {
        public double Density { get; }

        public double OuterDiameter { get; }

        public double Thickness { get; }

        public double Length { get; }

        public double Width { get; }

        public double LongitudinalVelocity { get; }

        public double LongitudinalWaveAttenuationCoefficient { get; }

        public double TransverseVelocity { get; }

        public double TransverseWaveAttenuationCoefficient { get; }

        public int Orientation { get; }

        public int Type { get; }

        public SpecimenInfoBackup(DelayCalculatorCLI.SpecimenInformation specimenInfo)
        {
            Density = specimenInfo.Density;
            OuterDiameter = specimenInfo.OuterDiameter;
            Thickness = specimenInfo.Thickness;
            Length = specimenInfo.Length;
            Width = specimenInfo.Width;
            LongitudinalVelocity = specimenInfo.LongitudinalVelocity;
            LongitudinalWaveAttenuationCoefficient = specimenInfo.LongitudinalWaveAttenuationCoefficient;
            TransverseVelocity = specimenInfo.TransverseVelocity;
            TransverseWaveAttenuationCoefficient = specimenInfo.TransverseWaveAttenuationCoefficient;
            // Casting to int keeps only the numeric enum values in the snapshot.
            Orientation = (int)specimenInfo.Orientation;
            Type = (int)specimenInfo.Type;
        }
    }

    /// <summary>
    /// Like SpecimenInfoBackup, it relies on the default struct equality over its fifteen fields,
    /// with Type stored as an int.
    /// </summary>
    internal readonly struct WedgeInfoBackup
    {
        public double Angle { get; }

        public double Density { get; }

        public double HeightOffset { get; }

        public bool IsProbeReversed { get; }

        public double Length { get; }

        public double LongitudinalVelocity { get; }

        public double LongitudinalWaveAttenuationCoefficient { get; }

        public double PrimaryOffset { get; }

        public double RoofAngle { get; }

        public double SecondaryOffset { get; }

        public double SquintAngle { get; }

        public double TransverseVelocity { get; }

        public double TransverseWaveAttenuationCoefficient { get; }

        public int Type { get; }

        public double Width { get; }

        public WedgeInfoBackup(DelayCalculatorCLI.WedgeInformation wedgeInfo)
        {
            Angle = wedgeInfo.Angle;
            Density = wedgeInfo.Density;
            HeightOffset = wedgeInfo.HeightOffset;
            IsProbeReversed = wedgeInfo.IsProbeReversed;
            Length = wedgeInfo.Length;
            LongitudinalVelocity = wedgeInfo.LongitudinalVelocity;
            LongitudinalWaveAttenuationCoefficient = wedgeInfo.LongitudinalWaveAttenuationCoefficient;
            PrimaryOffset = wedgeInfo.PrimaryOffset;
            RoofAngle = wedgeInfo.RoofAngle;
            SecondaryOffset = wedgeInfo.SecondaryOffset;
            SquintAngle = wedgeInfo.SquintAngle;
            TransverseVelocity = wedgeInfo.TransverseVelocity;
            TransverseWaveAttenuationCoefficient = wedgeInfo.TransverseWaveAttenuationCoefficient;
            Type = (int)wedgeInfo.Type;
            Width = wedgeInfo.Width;
        }
    }

    /// <summary>
    /// Overrides Equals because Elements is an array. The default struct equality would compare the
    /// array references, so two separately built snapshots of the same probe would differ.
    /// </summary>
    internal readonly struct ProbeInfoBackup
    {
        public double ElementElevation { get; }

        public byte ElementQuantityOnPrimaryAxis { get; }

        public byte ElementQuantityOnSecondaryAxis { get; }

        public ElementPositionBackup[] Elements { get; }

        public double ElementWidth { get; }

        public double Frequency { get; }

        public double SpacingOnPrimaryAxis { get; }

        public double SpacingOnSecondaryAxis { get; }

        public ProbeInfoBackup(DelayCalculatorCLI.ProbeInformation probeInfo)
        {
            ElementElevation = probeInfo.ElementElevation;
            ElementQuantityOnPrimaryAxis = probeInfo.ElementQuantityOnPrimaryAxis;
            ElementQuantityOnSecondaryAxis = probeInfo.ElementQuantityOnSecondaryAxis;
            ElementWidth = probeInfo.ElementWidth;
            Frequency = probeInfo.Frequency;
            SpacingOnPrimaryAxis = probeInfo.SpacingOnPrimaryAxis;
            SpacingOnSecondaryAxis = probeInfo.SpacingOnSecondaryAxis;
            // Select and ToArray build a new array of element snapshots, each copying an element's
            // three byte values.
            Elements = probeInfo.Elements.Select(x => new ElementPositionBackup(x)).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is ProbeInfoBackup))
            {
                return false;
            }

            ProbeInfoBackup otherObj = (ProbeInfoBackup)obj;

            // Scalar settings are checked first, and the element arrays are compared only if those
            // all match.
            return AreAttributesEqual(otherObj) && AreChildrenEqual(otherObj);
        }

        private bool AreAttributesEqual(ProbeInfoBackup otherObj)
        {
            // double.Equals compares exactly, with no tolerance, and unlike == it treats NaN as
            // equal to NaN.
            return
                ElementElevation.Equals(otherObj.ElementElevation) &&
                ElementQuantityOnPrimaryAxis.Equals(otherObj.ElementQuantityOnPrimaryAxis) &&
                ElementQuantityOnSecondaryAxis.Equals(otherObj.ElementQuantityOnSecondaryAxis) &&
                ElementWidth.Equals(otherObj.ElementWidth) &&
                Frequency.Equals(otherObj.Frequency) &&
                SpacingOnPrimaryAxis.Equals(otherObj.SpacingOnPrimaryAxis) &&
                SpacingOnSecondaryAxis.Equals(otherObj.SpacingOnSecondaryAxis);
        }

        /// <summary>
        /// Arrays are equal only when they have the same length and the same element at each index;
        /// the same elements in another order are unequal.
        /// </summary>
        private bool AreChildrenEqual(ProbeInfoBackup otherObj)
        {
            if (Elements.Length != otherObj.Elements.Length)
            {
                return false;
            }

            for (int i = 0; i < Elements.Length; i++)
            {
                if (!Elements[i].Equals(otherObj.Elements[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Element hashes are summed in unchecked arithmetic, so a large sum wraps around instead
        /// of throwing, and the order of elements doesn't change the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return
                ElementElevation.GetHashCode() +
                ElementQuantityOnPrimaryAxis.GetHashCode() +
                ElementQuantityOnSecondaryAxis.GetHashCode() +
                Elements.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode())) +
                ElementWidth.GetHashCode() +
                Frequency.GetHashCode() +
                SpacingOnPrimaryAxis.GetHashCode() +
                SpacingOnSecondaryAxis.GetHashCode();
        }
    }

    /// <summary>
    /// The default struct equality compares Number, PrimaryIndex and SecondaryIndex.
    /// </summary>
    internal readonly struct ElementPositionBackup
    {
        public byte Number { get; }

        public byte PrimaryIndex { get; }

        public byte SecondaryIndex { get; }

        public ElementPositionBackup(DelayCalculatorCLI.ElementPosition element)
        {
            Number = element.Number;
            PrimaryIndex = element.PrimaryIndex;
            SecondaryIndex = element.SecondaryIndex;
        }
    }

    /// <summary>
    /// Holds one flat shape for two grid kinds. A parallel grid fills the index range and a
    /// cylindrical grid fills the angle range and OuterRadius; depth and scan ranges are copied for
    /// both.
    /// </summary>
    internal readonly struct InfoForDelaysBackup
    {
        public double MinDepth { get; }

        public double MaxDepth { get; }

        public uint ResolutionDepth { get; }

        public double MinIndex { get; }

        public double MaxIndex { get; }

        public uint ResolutionIndex { get; }

        public double MinScan { get; }

        public double MaxScan { get; }

        public uint ResolutionScan { get; }

        public double MinAngle { get; }

        public double MaxAngle { get; }

        public uint ResolutionAngle { get; }

        public double OuterRadius { get; }

        public InfoForDelaysBackup(DelayCalculatorCLI.GridInformation infoForDelays)
        {
            MinDepth = infoForDelays.MinDepth;
            MaxDepth = infoForDelays.MaxDepth;
            ResolutionDepth = infoForDelays.ResolutionDepth;

            MinScan = infoForDelays.MinScan;
            MaxScan = infoForDelays.MaxScan;
            ResolutionScan = infoForDelays.ResolutionScan;

            // Zeroes the angle and radius fields up front. Each branch below then sets every field
            // of its own kind and zeroes the rest; for example, a cylindrical grid ends with
            // MinIndex, MaxIndex and ResolutionIndex at 0, whatever the source holds.
            MinAngle = MaxAngle = OuterRadius = 0;
            ResolutionAngle = 0;

            if (infoForDelays is DelayCalculatorCLI.GridInformationParallel)
            {
                DelayCalculatorCLI.GridInformationParallel infoForDelaysParallel =
                    (DelayCalculatorCLI.GridInformationParallel)infoForDelays;

                MinIndex = infoForDelaysParallel.MinIndex;
                MaxIndex = infoForDelaysParallel.MaxIndex;
                ResolutionIndex = infoForDelaysParallel.ResolutionIndex;
                MinAngle = 0d;
                MaxAngle = 0d;
                ResolutionAngle = 0;
                OuterRadius = 0d;
            }
            else if (infoForDelays is DelayCalculatorCLI.GridInformationCylindrical)
            {
                DelayCalculatorCLI.GridInformationCylindrical infoForDelaysCylindrical =
                    (DelayCalculatorCLI.GridInformationCylindrical)infoForDelays;

                MinAngle = infoForDelaysCylindrical.MinAngle;
                MaxAngle = infoForDelaysCylindrical.MaxAngle;
                ResolutionAngle = infoForDelaysCylindrical.ResolutionAngle;
                OuterRadius = infoForDelaysCylindrical.OuterRadius;
                MinIndex = 0d;
                MaxIndex = 0d;
                ResolutionIndex = 0;
            }
            else
            {
                // Any other grid subtype, or a plain GridInformation, stops the backup with an
                // ArgumentException that carries the type name.
                throw new System.ArgumentException(infoForDelays.GetType().Name);
            }
        }
    }

    /// <summary>
    /// Snapshots the transmission and reception ray settings separately by asking the pair for each
    /// mode; the backup is equal only when both directions match.
    /// </summary>
    internal readonly struct PairRayInformationBackup
    {
        public RayInformationBackup RayInfoInTransmission { get; }

        public RayInformationBackup RayInfoInReception { get; }

        public PairRayInformationBackup(DelayCalculatorCLI.PairRayInformation pairRayInfo)
        {
            RayInfoInTransmission = new RayInformationBackup(
                pairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Transmission));

            RayInfoInReception = new RayInformationBackup(
                pairRayInfo.GetRayInformation(DelayCalculatorCLI.TransmitReceiveMode.Reception));
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PairRayInformationBackup))
            {
                return false;
            }

            PairRayInformationBackup otherObj = (PairRayInformationBackup)obj;

            if (!RayInfoInTransmission.Equals(otherObj.RayInfoInTransmission))
            {
                return false;
            }

            if (!RayInfoInReception.Equals(otherObj.RayInfoInReception))
            {
                return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return
                RayInfoInTransmission.GetHashCode() +
                RayInfoInReception.GetHashCode();
        }
    }

    /// <summary>
    /// Stores the interface behaviours and propagation modes as int arrays converted from their
    /// enum values, so equality compares them index by index.
    /// </summary>
    internal readonly struct RayInformationBackup
    {
        public int[] BehaviorsAtInterfaces { get; }

        public int[] ModesPropagation { get; }

        public RayInformationBackup(DelayCalculatorCLI.RayInformation rayInfo)
        {
            BehaviorsAtInterfaces = rayInfo.BehaviorsAtInterfaces.Select(x => (int)x).ToArray();
            ModesPropagation = rayInfo.ModesPropagation.Select(x => (int)x).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is RayInformationBackup))
            {
                return false;
            }

            RayInformationBackup otherObj = (RayInformationBackup)obj;

            // Both length checks come before either loop, so neither loop indexes past the other
            // array.
            if (BehaviorsAtInterfaces.Length != otherObj.BehaviorsAtInterfaces.Length ||
                ModesPropagation.Length != otherObj.ModesPropagation.Length)
            {
                return false;
            }

            for (int i = 0; i < BehaviorsAtInterfaces.Length; i++)
            {
                if (!BehaviorsAtInterfaces[i].Equals(otherObj.BehaviorsAtInterfaces[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < ModesPropagation.Length; i++)
            {
                if (!ModesPropagation[i].Equals(otherObj.ModesPropagation[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// An int's hash is the int itself, so this is the sum of all stored values in both arrays.
        /// For example, {1, 2} and {0} give 3.
        /// </summary>
        public override int GetHashCode()
        {
            return
                BehaviorsAtInterfaces.Sum(x => x.GetHashCode()) +
                ModesPropagation.Sum(x => x.GetHashCode());
        }
    }

    /// <summary>
    /// Snapshots the active elements for transmission and for reception as two separate new arrays
    /// of element positions.
    /// </summary>
    internal readonly struct PairActiveElementsBackup
    {
        public ElementPositionBackup[] ActiveElementsInTransmission { get; }

        public ElementPositionBackup[] ActiveElementsInReception { get; }

        public PairActiveElementsBackup(DelayCalculatorCLI.PairActiveElements pairActiveElements)
        {
            var transmitActiveElements =
                pairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Transmission);
            var receiveActiveElements =
                pairActiveElements.GetActiveElements(DelayCalculatorCLI.TransmitReceiveMode.Reception);

            ActiveElementsInTransmission = transmitActiveElements.Select(x => new ElementPositionBackup(x)).ToArray();
            ActiveElementsInReception = receiveActiveElements.Select(x => new ElementPositionBackup(x)).ToArray();
        }

        public override bool Equals(object obj)
        {
            if (!(obj is PairActiveElementsBackup))
            {
                return false;
            }

            PairActiveElementsBackup otherObj = (PairActiveElementsBackup)obj;

            // Equality needs the same count in each direction and the same element position at
            // each index, so order counts.
            if (ActiveElementsInTransmission.Length != otherObj.ActiveElementsInTransmission.Length ||
                ActiveElementsInReception.Length != otherObj.ActiveElementsInReception.Length)
            {
                return false;
            }

            for (int i = 0; i < ActiveElementsInTransmission.Length; i++)
            {
                if (!ActiveElementsInTransmission[i].Equals(otherObj.ActiveElementsInTransmission[i]))
                {
                    return false;
                }
            }

            for (int i = 0; i < ActiveElementsInReception.Length; i++)
            {
                if (!ActiveElementsInReception[i].Equals(otherObj.ActiveElementsInReception[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Sums element hashes unchecked per direction, so reordering the elements within a
        /// direction leaves the hash unchanged even though Equals would then be false.
        /// </summary>
        public override int GetHashCode()
        {
            return
                ActiveElementsInTransmission.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode())) +
                ActiveElementsInReception.Aggregate(0, (sum, x) => unchecked(sum + x.GetHashCode()));
        }
    }
}
