namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// Pairs a context group index with the context choice.
    /// </summary>
    public class SourceConfiguration
    {
        /// <summary>
        /// Represents the end of scan context group indexes of A6 with accompanying source context indexes.
        /// </summary>
        public uint ContextGroupIndex { get; set; }

        /// <summary>
        /// Represents a line of the ultrasound source.
        /// </summary>
        public SourceContextConfiguration Context { get; }

        public SourceConfiguration()
        {
            Context = new SourceContextConfiguration();
        }
    }
}
