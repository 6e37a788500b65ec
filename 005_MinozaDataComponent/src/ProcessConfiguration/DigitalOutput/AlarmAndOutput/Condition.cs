namespace Minoza.DataComponent.ProcessConfiguration.DigitalOutput.AlarmAndOutput
{
    /// <summary>
    /// Represents a condition for the <see cref="AlarmAndOutputParam"/>.
    /// </summary>
    public class Condition
    {
        /// <summary>
        /// Gets or sets the type of the evaluator.
        /// </summary>
        public ConditionType Type { get; set; }

        /// <summary>
        /// Gets or sets the reference thickness used by the condition.
        /// </summary>
        public double Thickness { get; set; }
    }
}
