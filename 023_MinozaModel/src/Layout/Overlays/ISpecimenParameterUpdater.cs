/*
 * Declares which specimen parameter or scan area parameter is selected, each enum with a None
 * value, and two updaters that each take one such selection.
 */
namespace Minoza.Model.Layout.Overlays
{
    public enum SelectedSpecimenParameter
    {
        None,
        Length,
        Width,
        Thickness,
        OuterDiameter,
        AngularOpening
    }

    public enum SelectedScanAreaParameter
    {
        None,
        ScanStart,
        ScanEnd,
        IndexStart,
        IndexEnd,
    }

    public interface ISpecimenParameterUpdater
    {
        void UpdateSelectedParameter(SelectedSpecimenParameter selectedParameter);
    }

    public interface IScanAreaParameterUpdater
    {
        void UpdateSelectedParameter(SelectedScanAreaParameter selectedParameter);
    }
}
