namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Interface for an editable VSA firing law.
    /// </summary>
    public interface IEditableVsaFiringLaw : IVsaFiringLaw
    {
        /// <summary>
        /// Gets or sets the start angle (in Rad).
        /// </summary>
        new double AngleStart
        {
            // The new modifier hides the read-only getter from IVsaFiringLaw, so callers must use
            // this interface type to set the value.
            get; set;
        }

        /// <summary>
        /// Gets or sets the stop angle (in Rad).
        /// </summary>
        new double AngleStop
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the beam (bst in mpa) quantity. beam (bst in mpa) value = 0 indicates FMC mode.
        /// </summary>
        new int BeamQuantity
        {
            // Setting this to 0 switches to FMC mode, so treat 0 as a mode change rather than an
            // empty beam set.
            get; set;
        }
    }
}
