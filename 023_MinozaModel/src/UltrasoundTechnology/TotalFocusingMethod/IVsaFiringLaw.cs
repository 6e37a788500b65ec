namespace Minoza.Model.UltrasoundTechnology.TotalFocusingMethod
{
    /// <summary>
    /// Interface for a VSA firing law.
    /// </summary>
    public interface IVsaFiringLaw
    {
        /// <summary>
        /// Gets the start angle (in Rad).
        /// </summary>
        double AngleStart
        {
            get;
        }

        /// <summary>
        /// Gets the stop angle (in Rad).
        /// </summary>
        double AngleStop
        {
            get;
        }

        /// <summary>
        /// Gets the angle step (in Rad).
        /// </summary>
        double AngleStep
        {
            // There is no editable setter for this on IEditableVsaFiringLaw, so the step follows
            // from the other values.
            get;
        }

        /// <summary>
        /// Gets the beam (bst in mpa) quantity. bst (beam in mpa) value = 0 indicates FMC mode.
        /// </summary>
        int BeamQuantity
        {
            // A value of 0 means FMC mode rather than an empty beam set.
            get;
        }
    }
}
