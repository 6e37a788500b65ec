namespace Minoza.Model.UltrasoundTechnology.Gate
{
    /// <summary>
    /// Simple structure containing thickness source data.
    /// </summary>
    public interface IThicknessSource
    {
        /// <summary>
        /// Gets the first thickness measure.
        /// </summary>
        IThicknessMeasure Measure1
        {
            // A thickness source combines two measures, each naming its own gate.
            get;
        }

        /// <summary>
        /// Gets the second thickness measure.
        /// </summary>
        IThicknessMeasure Measure2
        {
            // A gate used by either Measure1 or Measure2 counts as assigned to the source.
            get;
        }

        /// <summary>
        /// Checks if a gate is assigned to thickness source.
        /// </summary>
        /// <param name="gateId">The gate ID.</param>
        /// <returns>True if the gate is assigned to the thickness source.</returns>
        bool IsGateInThicknessSource(ushort gateId);
    }
}
