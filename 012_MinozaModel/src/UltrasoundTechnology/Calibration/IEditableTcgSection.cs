namespace Minoza.Model.UltrasoundTechnology.Calibration
{
    using Calibration = Minoza.Model.UltrasoundTechnology.Sizing;

    /// <summary>
    /// Editable TCG section; the alias Calibration refers to the Sizing namespace.
    /// </summary>
    public interface IEditableTcgSection : Calibration.ITcgSection, IContextRange
    {
        /// <summary>
        /// Index of the first context currently in this section.
        /// </summary>
        new double StartIndex { get; set; }
        
        /// <summary>
        /// Index of the last context currently in this section.
        /// </summary>
        new double EndIndex { get; set; }
        
        /// <summary>
        /// Sets the first context of the section.
        /// </summary>
        void SetFirstContext(IContext context);

        /// <summary>
        /// Sets the last context of the section.
        /// </summary>
        void SetLastContext(IContext context);
    }
}
