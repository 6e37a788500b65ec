using System;

namespace Minoza.Model.Tool.GlobalWrapper
{
    /// <summary>
    /// Interface for a wrapper over static calls to DateTime.
    /// </summary>
    public interface IDateTimeProvider
    {
        /// <summary>
        /// Wrapper over DateTime.Now
        /// </summary>
        DateTime DateTime { get; }
    }
}
