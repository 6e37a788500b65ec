namespace Minoza.Domain.Setup40.Process
{
    /// <summary>
    /// One software process of a group; the type of its parameters tells which process it is.
    /// </summary>
    public class Process
    {
        public uint id { get; set; }
        public ProcessParameters parameters { get; set; }
    }
}
