namespace Minoza.Model.UltrasoundTechnology.Sizing
{
    /// <summary>
    /// Structure that represents one sizing curve point.
    /// </summary>
    public interface ISizingPoint
    {
        /// <summary>
        /// Gets point depth or angle.
        /// </summary>
        double Position
        {
            // Position is either a depth or an angle, depending on the context.
            get;
        }

        /// <summary>
        /// Gets sizing amplitude.
        /// </summary>
        double Amplitude
        {
            // Amplitude is the sizing amplitude at Position.
            get;
        }
    }
}
