namespace Minoza.Domain.Setup40.Process
{
    /// <summary>
    /// A software gain applied to the group's data.
    /// </summary>
    public class GainProcessParameters : ProcessParameters
    {
        public double gain { get; set; }
    }
}
