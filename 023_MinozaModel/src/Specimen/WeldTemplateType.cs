namespace Minoza.Model.Specimen
{
    /// <summary>
    /// Weld template.
    /// Note: The SpecimenHasWeldProperty should be updated consequently.
    /// </summary>
    public enum WeldTemplateType
    {
        /// <summary>
        /// Weld templates for IWeld.Template; the offset variants go with IWeld.HasOffset.
        /// </summary>
        V,
        DoubleV,
        VOffset,
        DoubleVOffset,
        U,
        J,
        Erw
    }
}
