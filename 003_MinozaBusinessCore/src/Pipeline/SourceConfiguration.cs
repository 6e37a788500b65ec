using System;

namespace Minoza.BusinessCore.Pipeline
{
    /// <summary>
    /// This class represents the source used as input of a pipeline
    /// </summary>
    public class SourceConfiguration
    {
        /// <summary>
        /// Gets or sets the index of the context group
        /// </summary>
        public UInt32 ContextGroupIndex { get; set; }

        /// <summary>
        /// Gets the context source configuration
        /// </summary>
        public SourceContextConfiguration Context { get; }

        /// <summary>
        /// Context is get-only, so this instance lasts as long as the source. ContextGroupIndex
        /// starts at 0.
        /// </summary>
        public SourceConfiguration()
        {
            Context = new SourceContextConfiguration();
        }
    }
}
