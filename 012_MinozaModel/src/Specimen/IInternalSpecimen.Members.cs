/*
 * Internal specimen members: the plate, the observable business specimen, conversion to a
 * volumetric point, setup apply and extract, defect surface lookup, scan-orientation queries and
 * unit-system handling.
 */
using BaseUtil.Net.Value;
using BaseUtil.Net.Value.Presentation;
using Minoza.Model.Display;
using Minoza.Model.Setup;

namespace Minoza.Model.Specimen
{
    public partial interface IInternalSpecimen : ISpecimen
    {
        IInternalPlate InternalPlate { get; }

        IObservableValue<Minoza.BusinessCore.Specimen.ISpecimen> BusinessSpecimen { get; }

        FoundationCLI.Geometry3D.Point ConvertToVolumetricPoint(FoundationCLI.Geometry3D.Point point);

        void ApplySetup(SpecimenSetup setup);

        SpecimenSetup ExtractSetup();

        /// <summary>
        /// Depth is a float in meters, while both scan cursors are passed as numeric properties.
        /// </summary>
        double GetDefectSurfaceAtDepthBetweenCursors(float depthInMeters, INumericProperty<double> scanReference, INumericProperty<double> scanMeasure);

        /// <summary>
        /// A null scan orientation is an accepted argument, matching GetScanOrientation, which can
        /// return null.
        /// </summary>
        bool ArePartTypeAndScanOrientationEquals(PartType partType, ScanOrientation? scanOrientation);

        ScanOrientation? GetScanOrientation();

        void OnUnitSystemChanged(UnitSystem unitSystem);
    }
}
