namespace Minoza.Domain.Setup40.Process
{
    /// <summary>
    /// Base of the parameters of a software process.
    /// </summary>
    public class ProcessParameters
    {
    }
}
